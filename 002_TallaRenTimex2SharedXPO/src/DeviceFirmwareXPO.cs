using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// A device firmware record, listed by FirmwaresXpoCollection. The files read no member of it.
    /// </summary>
    public sealed class DeviceFirmwareXPO : XPObject
    {
        public DeviceFirmwareXPO(Session session)
            : base(session)
        {
        }
    }
}
