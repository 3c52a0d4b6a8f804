/*
 * Stores the report that a device rebooted, with only a source and a UTC time. The overrides hand
 * these values to generic event code. The type string omits the doubled suffix of the class name.
 */
using System;
using DevExpress.Utils;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.Convertors;

namespace TallaRen.Timex2.Shared.XPO.Events.DeviceEvents
{
    [RealtimeDeviceEvent("Source")]
    public class DeviceRebootedEventXPOEventXPO : Event1XPO
    {
        //---------------------------------------------------
        public DeviceRebootedEventXPOEventXPO(Session session) : base(session) { }

        //---------------------------------------------------
        Source.SourceXPO source;
        public Source.SourceXPO Source
        {
            get
            {
                return this.source;
            }
            set
            {
                base.SetPropertyValue("Source", ref this.source, value);
            }
        }
        //---------------------------------------------------
        DateTime? timeUTC;
        /// <summary>
        /// The unique index covers TimeUTC plus Source, so one source can record only one reboot at
        /// a given instant.
        /// </summary>
        [IndexedAttribute("Source", Unique = true)]
        public DateTime? TimeUTC
        {
            get { return this.timeUTC; }
            set { SetPropertyTimeUTC(ref this.timeUTC, value); }
        }
        //---------------------------------------------------
        public DeviceRebootedEventXPOEventXPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            // The base overload writes the computed value into timeUTC by reference. The method
            // returns this for chaining.
            this.SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
        //---------------------------------------------------
        public override string TypeV
        {
            // The returned type is "DeviceRebootedEvent", not the class name, because this is the
            // ID listed in EventTypeXPO.ListRealtimeEvents.
            get { return "DeviceRebootedEvent"; }
        }

        public override Source.SourceXPO SourceV
        {
            get { return this.Source; }
        }

        public override DateTime? TimeUTCV
        {
            get { return this.TimeUTC; }
        }
    }
}
