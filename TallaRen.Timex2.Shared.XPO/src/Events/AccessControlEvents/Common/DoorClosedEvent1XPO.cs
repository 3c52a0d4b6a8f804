/*
 * Holds one event record with a SourceXPO and a nullable UTC time. SourceV, TimeUTCV and TypeV
 * present the record to code written against Event1XPO. SetTZAndTimeInTZ sets the time through the
 * base class and returns the same object.
 */
using System;

using DevExpress.Xpo;

using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.Common
{
    /// <summary>
    /// The RealtimeDeviceEvent attribute is given the name of the property that holds this event's
    /// SourceXPO.
    /// </summary>
    [RealtimeDeviceEvent("Source")]
    public sealed class DoorClosedEvent1XPO : Event1XPO
    {
        public DoorClosedEvent1XPO(Session session)
            : base(session)
        {
        }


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
                return Source;
            }
        }

        private Nullable<DateTime> timeUTC;
        /// <summary>
        /// TimeUTC and Source form one unique XPO index, so a second record of this class with the
        /// same source and time is rejected on save.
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
            get { return "DoorClosedEvent"; }
        }

        #endregion
        
        #endregion

        /// <summary>
        /// Hands the timeUTC field by reference to the base overload so the base assigns it.
        /// Returns this for chaining.
        /// </summary>
        public DoorClosedEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            SetTZAndTimeInTZ(ref this.timeUTC, tz, timeInTZ);
            return this;
        }
    }
}
