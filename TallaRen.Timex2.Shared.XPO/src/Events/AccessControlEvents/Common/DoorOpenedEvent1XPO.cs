/*
 * Persists an event record made of a SourceXPO and a nullable UTC time. It exposes them through
 * the Event1XPO overrides so any event can be read alike. TypeV supplies the fixed type string.
 * SetTZAndTimeInTZ sets the time via the base class and returns the object, so it can follow
 * construction in one expression.
 */
using System;

using DevExpress.Xpo;

using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.Common
{
    /// <summary>
    /// RealtimeDeviceEvent is handed the name of the Source property, the member that holds this
    /// event's SourceXPO.
    /// </summary>
    [RealtimeDeviceEvent("Source")]
    public sealed class DoorOpenedEvent1XPO : Event1XPO
    {
        #region --- Constructor

        public DoorOpenedEvent1XPO(Session session)
            : base(session)
        {
        }

        #endregion

        #region --- Event1XPO Members

        #region Properties

        private SourceXPO source;
        public SourceXPO Source
        {
            get { return source; }
            set { SetPropertyValue("Source", ref source, value); }
        }
        public override SourceXPO SourceV
        {
            get
            {
                return this.Source;
            }
        }

        private Nullable<DateTime> timeUTC;
        /// <summary>
        /// Unique composite index on TimeUTC and Source: no two records of this class may share
        /// both values.
        /// </summary>
        [DevExpress.Xpo.Indexed("Source", Unique = true)]
        public Nullable<DateTime> TimeUTC
        {
            get { return timeUTC; }
            set { SetPropertyTimeUTC(ref timeUTC, value); }
        }
        public override Nullable<DateTime> TimeUTCV
        {
            get { return TimeUTC; }
        }

        public override string TypeV
        {
            get { return "DoorOpenedEvent"; }
        }
        #endregion

        #endregion

        /// <summary>
        /// The base overload receives the timeUTC field by reference and can write it directly.
        /// </summary>
        public DoorOpenedEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            SetTZAndTimeInTZ(ref this.timeUTC, tz, timeInTZ);
            return this;
        }

    }
}
