/*
 * Persistent XPO class for a scheduled command, with no members beyond its session constructor.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Scheduled command (ScheduleCommandsXpoCollection).
    /// </summary>
    public sealed class ScheduleCommandXPO : XPObject
    {
        public ScheduleCommandXPO(Session session)
            : base(session)
        {
        }
    }
}
