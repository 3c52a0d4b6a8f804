using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Client record owned (aggregated) by a workstation.
    /// </summary>
    public sealed class TimexClientXPO : XPObject
    {
        public TimexClientXPO(Session session)
            : base(session)
        {
        }
    }
}
