/*
 * Stores a per-filter choice of whether one event type is shown. Each row links a FilterControlXPO
 * to an EventTypeXPO. CreateEventFilterCollection builds a default set with one row for each
 * realtime event type, all shown. Each type is resolved through the session-cached lookup in
 * EventTypeXPO.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.Convertors;
using TallaRen.Timex2.Shared.XPO.Events.DeviceEvents;
using DevExpress.Data.Filtering;

namespace TallaRen.Timex2.Shared.XPO.Events
{
    public sealed class EventFilterXPO : XPObject
    {
        //------------------------------------------------
        public EventFilterXPO(Session session) : base(session) { }

        //------------------------------------------------
        EventTypeXPO eventType;
        [DXDisplayName(typeof(FilterControlXPO), "Timex", "EventType")]
        public EventTypeXPO EventType
        {
            get { return this.eventType; }
            set { SetPropertyValue("EventType", ref eventType, value); }
        }

        //------------------------------------------------
        FilterControlXPO filterItem;
        /// <summary>
        /// XPO pairs this end with the collection on FilterControlXPO that carries the same
        /// association name, so both names must stay identical.
        /// </summary>
        [Association("FilterControl-EventFilter")]
        public FilterControlXPO FilterItem
        {
            get { return this.filterItem; }
            set { SetPropertyValue("FilterItem", ref filterItem, value); }
        }

        //------------------------------------------------
        [NonPersistent, DXDisplayName(typeof(FilterControlXPO), "Timex", "Event")]
        public string IDDescription
        {
            // Reads through EventType, so this throws NullReferenceException while EventType is
            // unset.
            get { return this.EventType.IDDescription; }
        }

        //------------------------------------------------
        bool show;
        [DXDisplayName(typeof(FilterControlXPO), "Timex", "Pokazivat")]
        public bool Show
        {
            get { return this.show; }
            set { SetPropertyValue("Show", ref show, value); }
        }

        //------------------------------------------------
        public static List<EventFilterXPO> CreateEventFilterCollection(Session session)
        {
            // Items are created in list order with only Item1, the ID, used; the colour is
            // ignored. The objects belong to the given session but are not saved here. GetTypeByID
            // throws InvalidOperationException if an ID has no stored EventTypeXPO row.
            return EventTypeXPO.ListRealtimeEvents.Select(tuple => 
                new EventFilterXPO(session){ EventType = EventTypeXPO.GetTypeByID(session, tuple.Item1), Show = true }
            ).ToList();
        }
    }
}
