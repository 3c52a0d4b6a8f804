using System;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Source.Devices.PullZK
{
    /// <summary>
    /// Older PullZK controller record, kept so registration points that reference it still load
    /// (PullZKTochkaRegistraciiXPO.PullZKDevice).
    /// </summary>
    [Obsolete]
    public sealed class PullZKDeviceXPO : DeviceXPO
    {
        public PullZKDeviceXPO(Session session)
            : base(session)
        {
        }

        [Association("PullZKDevice-PullZKTochkaRegistracii")]
        public XPCollection<PullZKTochkaRegistraciiXPO> PullZKTochkiRegistracii
        {
            get { return GetCollection<PullZKTochkaRegistraciiXPO>("PullZKTochkiRegistracii"); }
        }
    }
}
