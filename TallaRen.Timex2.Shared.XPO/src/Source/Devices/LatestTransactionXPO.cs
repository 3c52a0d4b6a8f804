using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Source.Devices
{
    /// <summary>
    /// Marker of the latest data or settings transaction of a device (Device1XPO creates one of
    /// each with the device).
    /// </summary>
    public sealed class LatestTransactionXPO : XPObject
    {
        public LatestTransactionXPO(Session session)
            : base(session)
        {
        }
    }
}
