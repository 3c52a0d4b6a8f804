/*
 * Keeps one event record consisting of a SourceXPO and a nullable UTC time. The SourceV, TimeUTCV
 * and TypeV overrides let generic Event1XPO code read the record. SetTZAndTimeInTZ stores the time
 * through the base class and hands back the same instance, so callers can chain it.
 */
using System;

using DevExpress.Xpo;

using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.Common
{
    /// <summary>
    /// The attribute argument is the name of the Source property, which holds this event's
    /// SourceXPO.
    /// </summary>
    [RealtimeDeviceEvent("Source")]
    public sealed class VzlomUstroystvaEvent1XPO : Event1XPO
    {

        #region --- Constructor

        public VzlomUstroystvaEvent1XPO(Session session)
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
        /// Declares a unique index spanning TimeUTC and Source, so the store cannot hold two
        /// records of this class with the same source and time.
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
            get { return "VzlomUstroystvaEvent"; }
        }
        #endregion

        #endregion

        /// <summary>
        /// Passes the backing field by reference so the base overload sets it. Returns this for
        /// chaining.
        /// </summary>
        public VzlomUstroystvaEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            SetTZAndTimeInTZ(ref this.timeUTC, tz, timeInTZ);
            return this;
        }
    }
}
