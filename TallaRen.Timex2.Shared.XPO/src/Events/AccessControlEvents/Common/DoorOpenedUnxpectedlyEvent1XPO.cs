/*
 * Stores one door-opened-unexpectedly event: the source that raised it and its UTC time. The
 * overrides expose these as SourceV, TimeUTCV and TypeV for code that works on the Event1XPO base.
 * The RealtimeDeviceEvent attribute names Source as the property that identifies the device.
 */
using TallaRen.Timex2.Shared.XPO.Source;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.Common
{
    [RealtimeDeviceEvent("Source")]
    public sealed class DoorOpenedUnxpectedlyEvent1XPO : Event1XPO
    {
        private SourceXPO source;
        private System.Nullable<System.DateTime> timeUTC;

        public DoorOpenedUnxpectedlyEvent1XPO(DevExpress.Xpo.Session session) : base(session) { }

        public SourceXPO Source {
            get { return source; }
            set { SetPropertyValue("Source", ref source, value); }
        }
        public override SourceXPO SourceV { get { return Source; } }

        /// <summary>
        /// Composite unique index on Source plus TimeUTC. It allows at most one such event per
        /// source per timestamp, so saving a duplicate pair fails in the database.
        /// </summary>
        [Indexed("Source", Unique = true)]
        public System.Nullable<System.DateTime> TimeUTC {
            get { return timeUTC; }
            set { SetPropertyTimeUTC(ref timeUTC, value); }
        }
        public override System.Nullable<System.DateTime> TimeUTCV { get { return TimeUTC; } }

        /// <summary>
        /// Fixed type key returned for every instance. It does not depend on any stored data.
        /// </summary>
        public override string TypeV { get { return "DoorOpenedUnxpectedlyEvent"; } }

        /// <summary>
        /// Sets timeUTC through the inherited helper from a time zone and a time in that zone. It
        /// returns this so the call can be chained right after the constructor.
        /// </summary>
        public DoorOpenedUnxpectedlyEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, System.DateTime timeInTZ)
        {
            this.SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
    }
}
