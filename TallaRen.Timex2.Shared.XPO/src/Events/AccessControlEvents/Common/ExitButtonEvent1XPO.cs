/*
 * Stores one exit-button event: the source that raised it and its UTC time. The overrides expose
 * these as SourceV, TimeUTCV and TypeV for code that handles Event1XPO generically. Source is
 * named in the RealtimeDeviceEvent attribute as the identifying property.
 */
using TallaRen.Timex2.Shared.XPO.Source;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.Common
{
    [RealtimeDeviceEvent("Source")]
    public sealed class ExitButtonEvent1XPO : Event1XPO
    {
        private SourceXPO source;
        private System.Nullable<System.DateTime> timeUTC;

        public ExitButtonEvent1XPO(DevExpress.Xpo.Session session) : base(session) { }

        public SourceXPO Source {
            get { return source; }
            set { SetPropertyValue("Source", ref source, value); }
        }
        public override SourceXPO SourceV { get { return Source; } }

        /// <summary>
        /// Source and TimeUTC together form a unique index. A second event from the same source
        /// with the same UTC time cannot be stored.
        /// </summary>
        [Indexed("Source", Unique = true)]
        public System.Nullable<System.DateTime> TimeUTC {
            get { return timeUTC; }
            set { SetPropertyTimeUTC(ref timeUTC, value); }
        }
        public override System.Nullable<System.DateTime> TimeUTCV { get { return TimeUTC; } }

        /// <summary>
        /// Constant type key that distinguishes this event from others sharing the base class.
        /// </summary>
        public override string TypeV { get { return "ExitButtonEvent"; } }

        /// <summary>
        /// Fills timeUTC through the inherited helper from a zone and a local time, then returns
        /// this so creation and setup can be written as one expression.
        /// </summary>
        public ExitButtonEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, System.DateTime timeInTZ)
        {
            this.SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
    }
}
