/*
 * Persists work shifts and their intervals. A shift owns its intervals and is shared by many
 * schedules.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Shift of work schedules, made of time intervals.
    /// </summary>
    public sealed class SmenaXPO : XPObject
    {
        public SmenaXPO(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Aggregated: deleting a shift deletes its intervals too.
        /// </summary>
        [Association("Smena-Intervali"), Aggregated]
        public XPCollection<IntervalXPO> Intervali { get { return GetCollection<IntervalXPO>("Intervali"); } }

        /// <summary>
        /// Many-to-many with GrafikRabotiXPO.Smeni and not aggregated, so deleting a shift leaves
        /// the schedules in place.
        /// </summary>
        [Association("GrafikiRaboti-Smeni")]
        public XPCollection<GrafikRabotiXPO> GrafikiRaboti { get { return GetCollection<GrafikRabotiXPO>("GrafikiRaboti"); } }
    }

    /// <summary>
    /// Time interval of a shift.
    /// </summary>
    public sealed class IntervalXPO : XPObject
    {
        private SmenaXPO smena;

        public IntervalXPO(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Single end of "Smena-Intervali"; setting it adds the interval to that shift's Intervali.
        /// </summary>
        [Association("Smena-Intervali")]
        public SmenaXPO Smena { get { return smena; } set { SetPropertyValue("Smena", ref smena, value); } }
    }
}
