/*
 * Persists one saved filter setup as an XPO object. It holds interval fields, tab-visibility and
 * "all" flags, chosen indexes, an owned category, and links to selected sources, oblasti,
 * operators and event filters. Plain values go through XPO's SetPropertyValue, so changes are
 * tracked and written when the session saves. Related objects are reached through association
 * collections that XPO loads from the database on first access. AfterConstruction seeds every
 * value for a newly created record. SavedDateTimeFrom and SavedDateTimeTo combine the separate
 * date and time fields into whole timestamps on read.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using TallaRen.Timex2.Shared.XPO.Events;
using System.Windows.Forms;
using TallaRen.Timex2.Shared.XPO.Source.Operator;
using TallaRen.Timex2.Shared.XPO.Source;

namespace TallaRen.Timex2.Shared.XPO
{
    public sealed class FilterControlXPO : XPObject
    {
        /// <summary>
        /// Backing fields for the persisted properties. They change only through SetPropertyValue
        /// in each setter. That call compares the old and new values, stores the new one and raises
        /// the change notice the session needs in order to save it.
        /// </summary>
        private bool advancedGroupSelected;
        private int advancedIndex;
        private bool allEmploee;
        private bool allEvents;
        private bool allOblasti;
        private bool allOperators;
        private bool allSources;
        private CategoryXPO category;
        private DateTime dateFrom;
        private DateTime dateTo;
        private DateTime day;
        private long kvartal;
        private long month;
        private string name;
        private bool standartGroupSelected;
        private int standartIndex;
        private int startWithIndex;
        private bool tabEmploee;
        private bool tabEvents;
        private bool tabInterval;
        private bool tabOblasti;
        private bool tabOperators;
        private bool tabSources;
        private DateTime timeFrom;
        private DateTime timeTo;
        private bool timeVisible;
        private TimexOperatorSettingsXPO timexOperatorSettings;
        private long year;

        /// <summary>
        /// XPO uses this constructor both for new objects and when it loads rows. Defaults
        /// therefore belong in AfterConstruction rather than here, because this also runs on load.
        /// </summary>
        public FilterControlXPO(Session session) : base(session) { }

        public bool AdvancedGroupSelected
        {
            get
            {
                return this.advancedGroupSelected;
            }
            set
            {
                base.SetPropertyValue<bool>("AdvancedGroupSelected", ref this.advancedGroupSelected, value);
            }
        }

        public int AdvancedIndex
        {
            get
            {
                return this.advancedIndex;
            }
            set
            {
                base.SetPropertyValue<int>("AdvancedIndex", ref this.advancedIndex, value);
            }
        }

        public bool AllEmploee
        {
            get
            {
                return this.allEmploee;
            }
            set
            {
                base.SetPropertyValue<bool>("AllEmploee", ref this.allEmploee, value);
            }
        }

        public bool AllEvents
        {
            get
            {
                return this.allEvents;
            }
            set
            {
                base.SetPropertyValue<bool>("AllEvents", ref this.allEvents, value);
            }
        }

        public bool AllOblasti
        {
            get
            {
                return this.allOblasti;
            }
            set
            {
                base.SetPropertyValue<bool>("AllOblasti", ref this.allOblasti, value);
            }
        }

        public bool AllOperators
        {
            get
            {
                return this.allOperators;
            }
            set
            {
                base.SetPropertyValue<bool>("AllOperators", ref this.allOperators, value);
            }
        }

        public bool AllSources
        {
            get
            {
                return this.allSources;
            }
            set
            {
                base.SetPropertyValue<bool>("AllSources", ref this.allSources, value);
            }
        }

        /// <summary>
        /// Aggregated makes the category part of this object: XPO saves and deletes it together
        /// with the filter. That is why AfterConstruction creates a separate category for each
        /// filter instead of sharing one.
        /// </summary>
        [Aggregated]
        public CategoryXPO Category
        {
            get
            {
                return this.category;
            }
            set
            {
                base.SetPropertyValue<CategoryXPO>("Category", ref this.category, value);
            }
        }

        public DateTime DateFrom
        {
            get
            {
                return this.dateFrom;
            }
            set
            {
                base.SetPropertyValue<DateTime>("DateFrom", ref this.dateFrom, value);
            }
        }

        public DateTime DateTo
        {
            get
            {
                return this.dateTo;
            }
            set
            {
                base.SetPropertyValue<DateTime>("DateTo", ref this.dateTo, value);
            }
        }

        public DateTime Day
        {
            get
            {
                return this.day;
            }
            set
            {
                base.SetPropertyValue<DateTime>("Day", ref this.day, value);
            }
        }

        /// <summary>
        /// Association collection that XPO loads lazily on first access. The other class must
        /// declare the same association name for XPO to pair the two sides.
        /// </summary>
        [Association("FilterControl-EventFilter")]
        public XPCollection<EventFilterXPO> EventFilters
        {
            get
            {
                return base.GetCollection<EventFilterXPO>("EventFilters");
            }
        }

        public long Kvartal
        {
            get
            {
                return this.kvartal;
            }
            set
            {
                base.SetPropertyValue<long>("Kvartal", ref this.kvartal, value);
            }
        }

        public long Month
        {
            get
            {
                return this.month;
            }
            set
            {
                base.SetPropertyValue<long>("Month", ref this.month, value);
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                base.SetPropertyValue<string>("Name", ref this.name, value);
            }
        }

        /// <summary>
        /// Marked Obsolete, so code that reads it gets a compiler warning. The association is still
        /// mapped and loaded like the others.
        /// </summary>
        [Obsolete, Association("FilterControl-RealtimeEventsSettings")]
        public XPCollection<EventSettingsXPO> RealtimeEventSettings
        {
            get
            {
                return base.GetCollection<EventSettingsXPO>("RealtimeEventSettings");
            }
        }

        /// <summary>
        /// Not stored; it is recomputed on every read from DateFrom's calendar day and TimeFrom's
        /// clock time, down to milliseconds. For example, DateFrom on day D at any hour plus
        /// TimeFrom at 08:30:15.250 gives D at 08:30:15.250. The result has Kind Unspecified
        /// whatever kinds the inputs carried.
        /// </summary>
        [NonPersistent]
        public DateTime SavedDateTimeFrom
        {
            get { 
                return new DateTime(DateFrom.Year, DateFrom.Month, DateFrom.Day, TimeFrom.Hour, TimeFrom.Minute, TimeFrom.Second, TimeFrom.Millisecond);    
            }
        }

        [NonPersistent]
        public DateTime SavedDateTimeTo
        {
            get { 
                // Same merge for the end of the range, using DateTo's day and TimeTo's time.
                // Nothing here checks that the end falls after the start.
                return new DateTime(DateTo.Year, DateTo.Month, DateTo.Day, TimeTo.Hour, TimeTo.Minute, TimeTo.Second, TimeTo.Millisecond);    
            }
        }

        /// <summary>
        /// Loaded lazily and saved with the session, like the other Selected collections. Setting
        /// the matching All flag does not clear it, since those setters touch only their own field.
        /// </summary>
        [Association("FilterControl-Source")]
        public XPCollection<SourceXPO> SelectedDevices
        {
            get
            {
                return base.GetCollection<SourceXPO>("SelectedDevices");
            }
        }

        [Association("FilterControl-Oblasti")]
        public XPCollection<OblastXPO> SelectedOblasti
        {
            get
            {
                return base.GetCollection<OblastXPO>("SelectedOblasti");
            }
        }

        [Association("FilterControl-Operator")]
        public XPCollection<TimexOperator2XPO> SelectedOperators
        {
            get
            {
                return base.GetCollection<TimexOperator2XPO>("SelectedOperators");
            }
        }

        public bool StandartGroupSelected
        {
            get
            {
                return this.standartGroupSelected;
            }
            set
            {
                base.SetPropertyValue<bool>("StandartGroupSelected", ref this.standartGroupSelected, value);
            }
        }

        public int StandartIndex
        {
            get
            {
                return this.standartIndex;
            }
            set
            {
                base.SetPropertyValue<int>("StandartIndex", ref this.standartIndex, value);
            }
        }

        public int StartWithIndex
        {
            get
            {
                return this.startWithIndex;
            }
            set
            {
                base.SetPropertyValue<int>("StartWithIndex", ref this.startWithIndex, value);
            }
        }

        public bool TabEmploee
        {
            get
            {
                return this.tabEmploee;
            }
            set
            {
                base.SetPropertyValue<bool>("TabEmploee", ref this.tabEmploee, value);
            }
        }

        public bool TabEvents
        {
            get
            {
                return this.tabEvents;
            }
            set
            {
                base.SetPropertyValue<bool>("TabEvents", ref this.tabEvents, value);
            }
        }

        public bool TabInterval
        {
            get
            {
                return this.tabInterval;
            }
            set
            {
                base.SetPropertyValue<bool>("TabInterval", ref this.tabInterval, value);
            }
        }

        public bool TabOblasti
        {
            get
            {
                return this.tabOblasti;
            }
            set
            {
                base.SetPropertyValue<bool>("TabOblasti", ref this.tabOblasti, value);
            }
        }

        public bool TabOperators
        {
            get
            {
                return this.tabOperators;
            }
            set
            {
                base.SetPropertyValue<bool>("TabOperators", ref this.tabOperators, value);
            }
        }

        public bool TabSources
        {
            get
            {
                return this.tabSources;
            }
            set
            {
                base.SetPropertyValue<bool>("TabSources", ref this.tabSources, value);
            }
        }

        public DateTime TimeFrom
        {
            get
            {
                return this.timeFrom;
            }
            set
            {
                base.SetPropertyValue<DateTime>("TimeFrom", ref this.timeFrom, value);
            }
        }

        public DateTime TimeTo
        {
            get
            {
                return this.timeTo;
            }
            set
            {
                base.SetPropertyValue<DateTime>("TimeTo", ref this.timeTo, value);
            }
        }

        public bool TimeVisible
        {
            get
            {
                return this.timeVisible;
            }
            set
            {
                base.SetPropertyValue<bool>("TimeVisible", ref this.timeVisible, value);
            }
        }

        /// <summary>
        /// Single-object end of the Filters-TimexOperatorSettings association. XPO pairs it with
        /// the member of TimexOperatorSettingsXPO that carries the same association name.
        /// </summary>
        [Association("Filters-TimexOperatorSettings")]
        public TimexOperatorSettingsXPO TimexOperatorSettings
        {
            get
            {
                return this.timexOperatorSettings;
            }
            set
            {
                base.SetPropertyValue<TimexOperatorSettingsXPO>("TimexOperatorSettings", ref this.timexOperatorSettings, value);
            }
        }

        public long Year
        {
            get
            {
                return this.year;
            }
            set
            {
                base.SetPropertyValue<long>("Year", ref this.year, value);
            }
        }

        /// <summary>
        /// XPO calls this only for objects created in code, not for those loaded from the database.
        /// These values therefore seed new filters and never overwrite saved ones.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.Name = string.Empty;
            // Each new filter gets its own category, created in the same session, so one save
            // commits both.
            this.Category = new CategoryXPO(base.Session) {Satellite = true};
            this.AdvancedIndex = 0;
            // All four interval fields start at the current moment, so SavedDateTimeFrom and
            // SavedDateTimeTo first describe a near-zero span. DateTime.Now is read separately on
            // each line, so the values can differ by a few ticks.
            this.DateFrom = DateTime.Now;
            this.DateTo = DateTime.Now;
            this.TimeFrom = DateTime.Now;
            this.TimeTo = DateTime.Now;
            this.TimeVisible = true;
            this.StandartIndex = 0;
            this.StartWithIndex = 0;
            this.StandartGroupSelected = false;
            this.AdvancedGroupSelected = false;
            // Every tab starts enabled, and the All flags set below all start true, so a new
            // filter begins with every section on and every All option selected.
            this.TabInterval = true;
            this.TabEmploee = true;
            this.TabEvents = true;
            this.TabSources = true;
            this.TabOperators = true;
            this.TabOblasti = true;
            // Day keeps only the date part, midnight of the current day, and Year stores the
            // current year as a long.
            this.Day = DateTime.Now.Date;
            this.Year = DateTime.Now.Year;
            // Month and Kvartal start at 0, which is outside the 1 to 12 range a DateTime
            // constructor accepts for a month.
            this.Month = 0L;
            this.Kvartal = 0L;
            this.AllEmploee = true;
            this.AllSources = true;
            this.AllEvents = true;
            this.AllOperators = true;
            this.AllOblasti = true;
        }
    }
}
