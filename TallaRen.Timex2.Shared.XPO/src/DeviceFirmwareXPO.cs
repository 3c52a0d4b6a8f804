using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// A device firmware record, listed by FirmwaresXpoCollection.
    /// </summary>
    public sealed class DeviceFirmwareXPO : XPObject
    {
        public DeviceFirmwareXPO(Session session)
            : base(session)
        {
        }
    }
}
