using TallaRen.Timex2.Shared.XPO.Source.Devices.ZKSoftware;
using DevExpress.Xpo;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii
{
    /// <summary>
    /// Registration point (reader) of a ZK terminal, linked through ZKDevice1.
    /// </summary>
    public sealed class ZKTochkaRegistraciiXPO : TochkaRegistraciiXPO
    {
        public ZKTochkaRegistraciiXPO(DevExpress.Xpo.Session session)
            : base(session)
        { }

        #region Properties
        private int inOutCode;
        /// <summary>
        /// Number of the reader on the terminal, from 0.
        /// </summary>
        public int InOutCode
        {
            get { return inOutCode; }
            set { SetPropertyValue("InOutCode", ref inOutCode, value); }
        }

        private ZKDevice1XPO zkDevice1;
        [DevExpress.Xpo.Association("ZKDevice1-ZKTochkaRegistracii")]
        [System.ComponentModel.DXDisplayName(typeof(ZKTochkaRegistraciiXPO), "Timex", "Device")]
        public ZKDevice1XPO ZKDevice1
        {
            get { return zkDevice1; }
            set { SetPropertyValue("ZKDevice1", ref zkDevice1, value); }
        }
        #endregion
    }
}
