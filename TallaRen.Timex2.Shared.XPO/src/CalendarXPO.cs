/*
 * Persistent XPO class for a calendar, with no members beyond its session constructor.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Calendar (CalendarXpoCollection).
    /// </summary>
    public sealed class CalendarXPO : XPObject
    {
        public CalendarXPO(Session session)
            : base(session)
        {
        }
    }
}
