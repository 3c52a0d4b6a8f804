/*
 * Stores a door-block event triggered remotely, with its own source and UTC time. It exposes them
 * to the base event class through the SourceV, TimeUTCV and TypeV overrides, so the base can build
 * its display strings, unique key and type lookups.
 */
using System;
using TallaRen.Timex2.Shared.XPO.Source;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.Common
{
    /// <summary>
    /// Событие заблокировао управления с сервера.
    /// </summary>
    [RealtimeDeviceEvent("Source")]
    public sealed class DoorBlockedByRemoteEvent1XPO : Event1XPO
    {
        private SourceXPO source;
        private DateTime? timeUTC;

        public DoorBlockedByRemoteEvent1XPO(Session session) : base(session)
        {
        }

        public SourceXPO Source
        {
            get { return source; }
            set
            {
                SetPropertyValue("Source", ref source, value);
            }
        }

        public override SourceXPO SourceV
        {
            get
            {
                return Source;
            }
        }

        /// <summary>
        /// The index covers TimeUTC together with Source and is unique, so a source can hold only
        /// one such event per rounded time value.
        /// </summary>
        [Indexed("Source", Unique = true)]
        public DateTime? TimeUTC
        {
            get
            {
                return timeUTC;
            }
            set
            {
                SetPropertyTimeUTC(ref timeUTC, value);
            }
        }

        public override DateTime? TimeUTCV
        {
            get { return TimeUTC; }
        }

        public override string TypeV
        {
            get
            {
                // This key is what the base passes to EventTypeXPO.GetTypeByID and
                // ResManager.GetString, so changing it changes both lookups.
                return "DoorBlockedByRemote";
            }
        }

        /// <summary>
        /// Converts timeInTZ to UTC, records tz as the event's zone and returns this so creation
        /// and time setup can be chained.
        /// </summary>
        public DoorBlockedByRemoteEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
    }
}
