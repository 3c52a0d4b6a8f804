using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Time zone (access schedule) named by access points.
    /// </summary>
    public sealed class VremennayaZonaXPO : XPObject
    {
        public VremennayaZonaXPO(Session session)
            : base(session)
        {
        }
    }
}
