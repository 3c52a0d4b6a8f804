using System;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// One row per time zone of the system's zone list (TimeZoneInfo), keyed by the zone's Id.
    /// Events keep their device-side time as UTC plus the zone they came from.
    /// </summary>
    public sealed class TimeZoneXPO : XPObject
    {
        public TimeZoneXPO(Session session)
            : base(session)
        {
        }

        #region Properties
        private string timeZoneId;
        /// <summary>
        /// TimeZoneInfo.Id of the zone.
        /// </summary>
        public string TimeZoneId
        {
            get { return timeZoneId; }
            set { SetPropertyValue("TimeZoneId", ref timeZoneId, value); }
        }
        #endregion

        /// <summary>
        /// The zone of this machine's row; a zone that is not this machine's is found by Id.
        /// </summary>
        private TimeZoneInfo GetTimeZoneInfo()
        {
            return TimeZoneId == TimeZoneInfo.Local.Id
                ? TimeZoneInfo.Local
                : TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId);
        }

        /// <summary>
        /// Reads timeInZone as a wall-clock time of this zone and returns it as UTC.
        /// </summary>
        public DateTime ToUTC(DateTime timeInZone)
        {
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(timeInZone, DateTimeKind.Unspecified), GetTimeZoneInfo());
        }

        /// <summary>
        /// Returns the wall-clock time of this zone at the UTC instant utc.
        /// </summary>
        public DateTime ToThisTZ(DateTime utc)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), GetTimeZoneInfo());
        }

        /// <summary>
        /// The row of this machine's zone (TimeZoneInfo.Local): one still waiting to be saved in the
        /// session, else the stored one, else a new one created in the session.
        /// </summary>
        public static TimeZoneXPO GetLocal(Session session)
        {
            var local = TimeZoneInfo.Local;
            return session.GetObjectsToSave().OfType<TimeZoneXPO>().FirstOrDefault(tz => tz.TimeZoneId == local.Id)
                   ?? session.FindObject<TimeZoneXPO>(new BinaryOperator("TimeZoneId", local.Id))
                   ?? new TimeZoneXPO(session) { TimeZoneId = local.Id };
        }
    }
}
