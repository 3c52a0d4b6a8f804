/*
 * Adds two device references to the base registration point, each on its own named XPO
 * association. Nothing here ties the two together, so a row may carry either, both or neither.
 */
using TallaRen.Timex2.Shared.XPO.Source.Devices.Sagem;
using DevExpress.Xpo;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii
{
    /// <summary>
    /// Registration point of a Sagem terminal, linked through SagemDevice1 (SagemDevice for the
    /// older device class).
    /// </summary>
    public sealed class SagemTochkaRegistraciiXPO : TochkaRegistraciiXPO
    {
        public SagemTochkaRegistraciiXPO(DevExpress.Xpo.Session session)
            : base(session)
        { }

        #region Properties
        private SagemDevice1XPO sagemDevice1;
        /// <summary>
        /// The association name pairs this end with the other end on SagemDevice1XPO; renaming one
        /// side alone breaks the link.
        /// </summary>
        [DevExpress.Xpo.Association("SagemDevice1-SagemTochkaRegistracii")]
        [System.ComponentModel.DXDisplayName(typeof(SagemTochkaRegistraciiXPO), "Timex", "Device")]
        public SagemDevice1XPO SagemDevice1
        {
            get { return sagemDevice1; }
            set { SetPropertyValue("SagemDevice1", ref sagemDevice1, value); }
        }

        /// <summary>
        /// Kept mapped, though obsolete, so the link to the older device class and its stored value
        /// still load.
        /// </summary>
        [System.Obsolete]
        private SagemDeviceXPO sagemDevice;
        [System.Obsolete]
        [DevExpress.Xpo.Association("SagemDevice-SagemTochkaRegistracii")]
        public SagemDeviceXPO SagemDevice
        {
            get { return sagemDevice; }
            set { SetPropertyValue("SagemDevice", ref sagemDevice, value); }
        }
        #endregion
    }
}
