/*
 * Per-operator settings record holding UI flags, the code format, the language and interval
 * settings, plus associated categories, filters and layouts. Static helpers find the record for an
 * operator and then look up a category or filter by exact name. When none matches, they create a
 * new one attached to the record, and a new filter gets its category through the category lookup
 * under the same name. AfterConstruction seeds each new record with a ListEvents filter and
 * category, default panel flags, the first-run marker and date-based interval settings. The new
 * objects are created in the session only; nothing here saves or commits them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TallaRen.Timex2.Shared.XPO.Events;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source.Devices;
using DevExpress.Data.Filtering;
using TallaRen.Timex2.Shared.XPO.Source.Operator;

namespace TallaRen.Timex2.Shared.XPO.Source.Operator
{
    public sealed class TimexOperatorSettingsXPO : XPObject
    {
        public enum ECodeFormat
        {
            Single = 0,
            ObjectAndCard = 1,
        };

        bool isAgentActive;
        ECodeFormat codeFormat;
        IntervalControlSettingsXPO intervalControlSettings;
        bool isDefaultLayoutSaved;
        bool isFirstRun;
        LanguageXPO language;
        bool listEventsPanelAutoscroll;
        bool listEventsPanelFilter;
        bool listEventsPanelShowAllEmps;
        bool listEventsPanelShowDopInfo;
        TimexOperator2XPO timexOperator2;

        public TimexOperatorSettingsXPO(Session session) : base(session)
        {
        }

        public bool IsAgentActive
        {
            get { return isAgentActive; }
            set { SetPropertyValue("IsAgentActive", ref isAgentActive, value); }
        }

        [Association("Categories-TimexOperatorSettings")]
        public XPCollection<CategoryXPO> Categories
        {
            get { return GetCollection<CategoryXPO>("Categories"); }
        }

        public ECodeFormat CodeFormat
        {
            get { return codeFormat; }
            set { SetPropertyValue("CodeFormat", ref codeFormat, value); }
        }

        [Association("Filters-TimexOperatorSettings")]
        public XPCollection<FilterControlXPO> Filters
        {
            get { return GetCollection<FilterControlXPO>("Filters"); }
        }

        public IntervalControlSettingsXPO IntervalControlSettings
        {
            get { return intervalControlSettings; }
            set { SetPropertyValue("IntervalControlSettings", ref intervalControlSettings, value); }
        }

        public bool IsDefaultLayoutSaved
        {
            get { return isDefaultLayoutSaved; }
            set { SetPropertyValue("IsDefaultLayoutSaved", ref isDefaultLayoutSaved, value); }
        }

        public bool IsFirstRun
        {
            get { return isFirstRun; }
            set { SetPropertyValue("IsFirstRun", ref isFirstRun, value); }
        }

        public LanguageXPO Language
        {
            get { return language; }
            set { SetPropertyValue("Language", ref language, value); }
        }

        [Association("ControlLayout-TimexOperatorSettings")]
        public XPCollection<ControlLayoutXPO> Layouts
        {
            get { return GetCollection<ControlLayoutXPO>("Layouts"); }
        }
        public bool ListEventsPanelAutoscroll
        {
            get { return listEventsPanelAutoscroll; }
            set { SetPropertyValue("ListEventsPanelAutoscroll", ref listEventsPanelAutoscroll, value); }
        }

        public bool ListEventsPanelFilter
        {
            get { return listEventsPanelFilter; }
            set { SetPropertyValue("ListEventsPanelFilter", ref listEventsPanelFilter, value); }
        }

        public bool ListEventsPanelShowAllEmps
        {
            get { return listEventsPanelShowAllEmps; }
            set { SetPropertyValue("ListEventsPanelShowAllEmps", ref listEventsPanelShowAllEmps, value); }
        }

        public bool ListEventsPanelShowDopInfo
        {
            get { return listEventsPanelShowDopInfo; }
            set { SetPropertyValue("ListEventsPanelShowDopInfo", ref listEventsPanelShowDopInfo, value); }
        }

        [Association("RealtimeEventsSettings-TimexOperatorSettings")]
        [Obsolete]
        public XPCollection<EventSettingsXPO> RealtimeEventSettings
        {
            get { return GetCollection<EventSettingsXPO>("RealtimeEventSettings"); }
        }

        public TimexOperator2XPO TimexOperator2
        {
            get { return timexOperator2; }
            set { SetPropertyValue("TimexOperator2", ref timexOperator2, value); }
        }

        /// <summary>
        /// Returns the settings object whose TimexOperator2 equals the given operator, or null when
        /// none exists. Both helpers below use the result directly, so settings must already exist
        /// for that operator.
        /// </summary>
        public static TimexOperatorSettingsXPO ByOperator(Session session, TimexOperator2XPO operatorXPO)
        {
            return session.FindObject<TimexOperatorSettingsXPO>(new BinaryOperator("TimexOperator2", operatorXPO));
        }
        /// <summary>
        /// Names are compared ordinally, so case matters: "Work" and "work" count as different
        /// categories. Any and First each scan the collection. When nothing matches, the new
        /// category is marked Satellite and pointed at these settings.
        /// </summary>
        public static CategoryXPO ByOperatorAndCategoryName(Session session, TimexOperator2XPO operatorXPO, string name)
        {
            TimexOperatorSettingsXPO settingsXPO = ByOperator(session, operatorXPO);
            return
                settingsXPO.Categories.Any(categ => String.CompareOrdinal(categ.Name, name)==0) ?
                settingsXPO.Categories.First(categ=>String.CompareOrdinal(categ.Name, name)==0) :
                new CategoryXPO(session) { Name = name, TimexOperatorSettings = settingsXPO, Satellite = true };
        }
        /// <summary>
        /// Returns an existing filter on an ordinal name match. Otherwise it builds one whose
        /// category comes from ByOperatorAndCategoryName under the same name, so a filter "Night"
        /// reuses a category "Night" if present or creates it. The new filter's EventFilters are
        /// filled with a fresh collection from EventFilterXPO.
        /// </summary>
        public static FilterControlXPO ByOperatorAndFilterName(Session session, TimexOperator2XPO operatorXPO, string filterName)
        {
            TimexOperatorSettingsXPO settingsXPO = ByOperator(session, operatorXPO);
            if (settingsXPO.Filters.Any(fil => String.CompareOrdinal(fil.Name, filterName) == 0))
                return settingsXPO.Filters.First(fil=>String.CompareOrdinal(fil.Name, filterName)==0);

            FilterControlXPO filterXPO = new FilterControlXPO(session) { Name = filterName, TimexOperatorSettings = settingsXPO, Category = ByOperatorAndCategoryName(session, operatorXPO, filterName) };
            filterXPO.EventFilters.AddRange(EventFilterXPO.CreateEventFilterCollection(session));
            return filterXPO;
        }

        /// <summary>
        /// The ListEvents filter and category are built directly, without a lookup, because a new
        /// record has no entries to search yet. ListEventsPanelFilter and IsAgentActive keep their
        /// default value of false.
        /// </summary>
        public override void AfterConstruction()
        {
            FilterControlXPO listEventsFilterControlSettingsXPO = new FilterControlXPO(Session) { Name = "ListEvents", TimexOperatorSettings = this, Category = new CategoryXPO(Session) { Name = "ListEvents", TimexOperatorSettings = this, Satellite = true } };
            listEventsFilterControlSettingsXPO.EventFilters.AddRange(EventFilterXPO.CreateEventFilterCollection(Session));

            this.ListEventsPanelShowDopInfo = true;
            this.ListEventsPanelAutoscroll = true;
            this.ListEventsPanelShowAllEmps = true;

            this.IsFirstRun = true;

            // The interval settings start from the current year and the current date and time,
            // with every other selector at 0.
            IntervalControlSettings = new IntervalControlSettingsXPO(Session) { SelectedPeriod = 0, Year = DateTime.Now.Year, Kvartal = 0, Month = 0, Day = DateTime.Now, SelectedStartWith = 0 };
        }

    }
}
