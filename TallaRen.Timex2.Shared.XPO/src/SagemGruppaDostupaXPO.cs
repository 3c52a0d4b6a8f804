/*
 * Persists a Sagem terminal access group and the device it belongs to. It keeps two device links
 * through separate associations: one to SagemDevice1XPO and one to the obsolete SagemDeviceXPO.
 */
using System;
using TallaRen.Timex2.Shared.XPO.Source.Devices.Sagem;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Access group of a Sagem terminal; an employer belongs to at most one
    /// (EmployerXPO.SagemGruppaDostupa).
    /// </summary>
    public sealed class SagemGruppaDostupaXPO : XPObject
    {
        public SagemGruppaDostupaXPO(Session session)
            : base(session)
        {
        }

        #region Properties
        /// <summary>
        /// Current device link; the name "SagemDevice1-GruppaDostupa" must match the device's side.
        /// </summary>
        private SagemDevice1XPO sagemDevice1;
        [Association("SagemDevice1-GruppaDostupa")]
        public SagemDevice1XPO SagemDevice1
        {
            get { return sagemDevice1; }
            set { SetPropertyValue("SagemDevice1", ref sagemDevice1, value); }
        }

        /// <summary>
        /// Still mapped and persisted: Obsolete only raises compiler warnings where the member is
        /// used.
        /// </summary>
        [Obsolete]
        private SagemDeviceXPO sagemDevice;
        [Obsolete]
        [Association("SagemDevice-GruppaDostupa")]
        public SagemDeviceXPO SagemDevice
        {
            get { return sagemDevice; }
            set { SetPropertyValue("SagemDevice", ref sagemDevice, value); }
        }
        #endregion
    }
}
