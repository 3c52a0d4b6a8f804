/*
 * Stores the display colour for each event type. GetByType finds the settings row for a given
 * EventTypeXPO, loading all settings of a session once and keeping them in a cache tied to that
 * session. Matching is by object identity, so the type must come from the same session.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.Convertors;
using TallaRen.Timex2.Shared.CommonClasses;
using System.Linq;
using System.Runtime.CompilerServices;
using TallaRen.Timex2.Shared.XPO.Events.DeviceEvents;

namespace TallaRen.Timex2.Shared.XPO.Events
{
    //---------------------------------------------------
    public sealed class EventViewSettingsXPO : XPObject
    {
        //---------------------------------------------------
        public EventViewSettingsXPO(Session session) : base(session) { }

        //---------------------------------------------------
        Color color;
        /// <summary>
        /// The Color struct is stored through ColorValueConverter, which maps it to and from the
        /// column value.
        /// </summary>
        [ValueConverter(typeof(ColorValueConverter))]
        [DXDisplayName(typeof(EventViewSettingsXPO), "Timex", "Color")]
        public Color Color
        {
            get { return this.color; }
            set { SetPropertyValue("Color", ref this.color, value); }
        }

        //---------------------------------------------------
        EventTypeXPO eventType;
        /// <summary>
        /// GetByType matches on this reference, so each type should have exactly one settings row.
        /// </summary>
        [DXDisplayName(typeof(EventViewSettingsXPO), "Timex", "Type")]
        public EventTypeXPO EventType
        {
            get { return this.eventType; }
            set { SetPropertyValue("EventType", ref eventType, value); }
        }

        //---------------------------------------------------
        [NonPersistent, DXDisplayName(typeof(EventViewSettingsXPO), "Timex", "Event")]
        public string IDDescription
        {
            // Throws NullReferenceException when EventType is null.
            get { return this.EventType.IDDescription; }
        }

        //------------------------------------------------
        static readonly ConditionalWeakTable<Session, List<EventViewSettingsXPO>> _dicSessionSettings = new ConditionalWeakTable<Session, List<EventViewSettingsXPO>>();

        //-----------------------------------
        public static EventViewSettingsXPO GetByType(Session session, EventTypeXPO eventType)
        {
            // Settings are loaded once per session on first use and then reused. Rows created
            // later in the same session are not in the cached list.
            // The cache holds the session weakly, so it goes with the session.
            List<EventViewSettingsXPO> settings = _dicSessionSettings.GetValue(session, s => new XPCollection<EventViewSettingsXPO>(s).ToList());

            // ReferenceEquals works because XPO's identity map gives one instance per row within a
            // session. An EventTypeXPO loaded in another session never matches, and First then
            // throws InvalidOperationException.
            return settings.First(item => object.ReferenceEquals(item.EventType, eventType));
        }
    }
}
