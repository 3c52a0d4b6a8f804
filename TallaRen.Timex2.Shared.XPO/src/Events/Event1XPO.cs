/*
 * Base persistent event class. It stores the comment, the realtime and time-validity flags, the
 * server insert time and the time zone. Subclasses supply the source, employee, operator, UTC
 * event time and type name by overriding the virtual members, which return null here. The display
 * members combine these: TimeSource shows the event time in its zone, the two offset strings show
 * machine-local time plus the hour gap to that zone, and UniqueKey joins the runtime type with the
 * time hash and the employee and source ids. Event times set through SetPropertyTimeUTC are
 * truncated to 10-millisecond steps.
 */
using System;
using System.Globalization;
using TallaRen.Timex2.Shared.CommonClasses;
using DevExpress.Xpo;


namespace TallaRen.Timex2.Shared.XPO.Events
{
    public class Event1XPO : XPObject
    {
        private string comment;
		private bool isRealtime;
        private bool isTimeValid;
        private DateTime timeServerUTC;
        private TimeZoneXPO timeZone;


	    public Event1XPO(Session session)
            : base(session)
        {
        }

        [DbType("NTEXT")]
        [DXDisplayName(typeof (Event1XPO), "Timex", "Prichina")]
        public string Comment
        {
            get { return comment; }
            set { SetPropertyValue("Comment", ref comment, value); }
        }

        [NonPersistent]
        [DXDisplayName(typeof(Event1XPO), "Timex", "DopolnitelnyeDannye")]
        public virtual string DetailV
        {
            get { return null; }
        }

		[DXDisplayName(typeof(Event1XPO), "Timex", "Sotrudnik")]
        [NonPersistent]
        public virtual EmployerXPO EmployerV
        {
            get { return null; }
        }

        [NonPersistent]
        public EventTypeXPO EvType
        {
            get { return EventTypeXPO.GetTypeByID(Session, TypeV); }
        }

        [DXDisplayName(typeof(Event1XPO), "Timex", "RealtimeEvent")]
		public bool IsRealtime
		{
			get { return isRealtime; }
			set { SetPropertyValue("IsRealtime", ref isRealtime, value); }
		}

        [DXDisplayName(typeof (Event1XPO), "Timex", "IsTimeValid")]
        public bool IsTimeValid
        {
            get { return isTimeValid; }
            set { SetPropertyValue("IsTimeValid", ref isTimeValid, value); }
        }

        [DXDisplayName(typeof(Event1XPO), "Timex", "Operator")]
        [NonPersistent]
        public virtual TimexOperator2XPO OperatorV
        {
            get { return null; }
        }

        [NonPersistent]
        public string ServerUTC2LocalWithTimeZoneOffset
        {
            get { return GetTimeWithLocalOffset(TimeServerUTC); }
        }

        [NonPersistent]
        [DXDisplayName(typeof(Event1XPO), "Timex", "Istochnik")]
        public virtual Source.SourceXPO SourceV
        {
            get { return null; }
        }

        public DateTime TimeServerUTC
        {
            get { return timeServerUTC; }
            set
            {
                SetPropertyValue("TimeServerUTC", ref timeServerUTC, value);
            }
        }

        [DXDisplayName(typeof(Event1XPO), "Timex", "TimeSource")]
        [NonPersistent]
        public virtual DateTime TimeSource
        {
            get
            {
                // With no event time this yields default(DateTime); otherwise the UTC time is
                // shifted into the event's own TimeZone.
                return TimeUTCV == null ? default(DateTime) : TimeZone.ToThisTZ(TimeUTCV.Value);
            }
            // ReSharper disable UnusedParameter.Global
            set
            {
            }
            // ReSharper restore UnusedParameter.Global
            
        }

        [NonPersistent]
        [DXDisplayName(typeof (Event1XPO), "Timex", "TimeUTC2LocalWithTimeZoneOffset")]
        public string TimeUTC2LocalWithTimeZoneOffset
        {
            get
            {
                // A missing event time is formatted as default(DateTime) rather than skipped.
                DateTime timeUTC = TimeUTCV == null ? default(DateTime) : TimeUTCV.Value;
                return GetTimeWithLocalOffset(timeUTC);
            }
        }

        [NonPersistent, DXDisplayName(typeof (Event1XPO), "Timex", "TimeUTC")]
        public virtual DateTime? TimeUTCV
        {
            get { return null; }
        }

        [DXDisplayName(typeof(Event1XPO), "Timex", "VremennayaZona")]
        public TimeZoneXPO TimeZone
        {
            get { return timeZone; }
            set
            {
                SetPropertyValue("TimeZone", ref timeZone, value);
            }
        }

        [NonPersistent]
        [DXDisplayName(typeof(Event1XPO), "Timex", "Event")]
        public string TypeDescription
        {
            get { return ResManager.GetString(TypeV); }
        }

        [NonPersistent]
        public virtual string TypeV
        {
            get { return null; }
        }

        [NonPersistent]
        public virtual string UniqueKey
        {
            get
            {
                // Missing parts leave empty segments, e.g. a type with no employee and source Oid
                // 42 gives "<type>_<timehash>__42".
                return String.Format("{0}_{1}_{2}_{3}",
                    GetType(),
                    TimeUTCV != null ? TimeUTCV.GetHashCode().ToString(CultureInfo.InvariantCulture) : "",
                    EmployerV != null ? EmployerV.Oid.ToString(CultureInfo.InvariantCulture) : "",
                    SourceV != null ? SourceV.Oid.ToString(CultureInfo.InvariantCulture) : ""
                    );
            }
        }

        /// <summary>
        /// New events start marked as time-valid and stamped with
        /// MsSqlWithTimeStampProvider.InsertServerBasedDate as their server time.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            IsTimeValid = true;
            TimeServerUTC = MsSqlWithTimeStampProvider.InsertServerBasedDate;
        }

        protected static DateTime? GetRoundedDateTime(DateTime? time)
        {
            // ReSharper disable PossibleInvalidOperationException
            return time!=null ? new DateTime(time.Value.Year, time.Value.Month, time.Value.Day,
                                            time.Value.Hour, time.Value.Minute, time.Value.Second,
                                            time.Value.Millisecond/10*10,
                                            time.Value.Kind)
                        // ReSharper restore PossibleInvalidOperationException
                              : (DateTime?) null;
        }

        protected void SetPropertyTimeUTC(ref DateTime? field, DateTime? value)
        {
            // Change notification always uses the name "TimeUTC", which matches the property name
            // used by subclasses.
            SetPropertyValue("TimeUTC", ref field, GetRoundedDateTime(value));
            if (value == null)
                return;
            // While the object is loading, the rounded value is replaced by the loaded ticks
            // tagged as Utc, so stored values stay exact and later conversions treat them as UTC.
            if (IsLoading)
            // ReSharper disable PossibleInvalidOperationException
                field = new DateTime(value.Value.Ticks, DateTimeKind.Utc);
            // ReSharper restore PossibleInvalidOperationException
        }

        protected void SetTZAndTimeInTZ(ref DateTime? fieldtime, TimeZoneXPO tz, DateTime timeInTZ)
        {
            // The time is converted and set before TimeZone is assigned; TimeZone is then the zone
            // whose local time produced the UTC value.
            SetPropertyTimeUTC(ref fieldtime, tz.ToUTC(timeInTZ));
            TimeZone = tz;
        }

        /// <summary>
        /// Shows the UTC time in the machine's local zone and appends the whole-hour component of
        /// the gap to the event's zone. For example, with local UTC+3 and an event zone of UTC+5 it
        /// appends " (+2 ч)", with the zone at UTC+1 it appends " (-2 ч)", and with no gap it
        /// appends nothing.
        /// </summary>
        private string GetTimeWithLocalOffset(DateTime utcTime)
        {
            // The name is qualified as System.TimeZone because this class's TimeZone property
            // hides that type.
            DateTime localTime = System.TimeZone.CurrentTimeZone.ToLocalTime(utcTime);
            TimeSpan timeSpan = TimeZone.ToThisTZ(utcTime) - localTime;
            return localTime.ToString("dd.MM.yyyy HH:mm:ss") +
                   (timeSpan.TotalHours>0 ? " (+" +timeSpan.Hours+" ч)" : timeSpan.TotalHours<0 ? " (" + timeSpan.Hours + " ч)" : "");
        }
    }
}
