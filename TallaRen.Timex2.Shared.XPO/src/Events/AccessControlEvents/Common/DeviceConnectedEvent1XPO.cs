/*
 * Stores one event record that carries a SourceXPO and a nullable UTC time. The record exposes
 * both through the Event1XPO overrides, so code that handles any event can read them without
 * knowing the concrete class. TypeV returns a fixed type string, and SetTZAndTimeInTZ fills in the
 * time.
 */
using System;

using DevExpress.Xpo;

using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.Common
{
    public sealed class DeviceConnectedEvent1XPO : Event1XPO
    {
        public DeviceConnectedEvent1XPO(Session session) : base(session)
        {}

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
        /// XPO builds one unique index over TimeUTC plus Source, so the store refuses a second
        /// event of this class with the same source and time.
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
            get { return "DeviceConnectedEvent";  }
        }

        /// <summary>
        /// The backing field goes to the base overload by reference, so the base can assign timeUTC
        /// directly. Returning this lets a caller chain the call after an object initializer.
        /// </summary>
        public DeviceConnectedEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            base.SetTZAndTimeInTZ(ref this.timeUTC, tz, timeInTZ);
            return this;
        }
      
    }
}
