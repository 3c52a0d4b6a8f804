using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source.Devices;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.VhodiVihodi
{
    /// <summary>
    /// Auxiliary output of a device, driven by logical links.
    /// </summary>
    public sealed class VihodXPO : SourceXPO
    {
        public VihodXPO(Session session)
            : base(session)
        {
        }

        #region Properties
        private Device1XPO device;
        [Association("Device-Vihod")]
        [System.ComponentModel.DXDisplayName(typeof(VihodXPO), "Timex", "Terminal")]
        public Device1XPO Device
        {
            get { return device; }
            set { SetPropertyValue("Device", ref device, value); }
        }

        private int? index;
        /// <summary>
        /// Number of the output on its device.
        /// </summary>
        public int? Index
        {
            get { return index; }
            set { SetPropertyValue("Index", ref index, value); }
        }
        #endregion

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            SourceType = SourceTypeXPO.FindType(Session, SourceTypeXPO.eType.DopVihod);
        }
    }
}
