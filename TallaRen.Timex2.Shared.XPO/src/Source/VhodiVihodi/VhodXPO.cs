using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source.Devices;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.VhodiVihodi
{
    /// <summary>
    /// Auxiliary input of a device. Its contact type decides which controller event code stands
    /// for "triggered" and which for "restored" (LogicalLinkExt).
    /// </summary>
    public sealed class VhodXPO : SourceXPO
    {
        /// <summary>
        /// Rest state of the input contact.
        /// </summary>
        public enum EnterType
        {
            NormallyOpen,
            NormallyClosed,
        }

        public VhodXPO(Session session)
            : base(session)
        {
        }

        #region Properties
        private Device1XPO device;
        [Association("Device-Vhod")]
        [System.ComponentModel.DXDisplayName(typeof(VhodXPO), "Timex", "Terminal")]
        public Device1XPO Device
        {
            get { return device; }
            set { SetPropertyValue("Device", ref device, value); }
        }

        private int? index;
        /// <summary>
        /// Number of the input on its device.
        /// </summary>
        public int? Index
        {
            get { return index; }
            set { SetPropertyValue("Index", ref index, value); }
        }

        private EnterType tipVhoda;
        public EnterType TipVhoda
        {
            get { return tipVhoda; }
            set { SetPropertyValue("TipVhoda", ref tipVhoda, value); }
        }
        #endregion

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            SourceType = SourceTypeXPO.FindType(Session, SourceTypeXPO.eType.DopVhod);
        }
    }
}
