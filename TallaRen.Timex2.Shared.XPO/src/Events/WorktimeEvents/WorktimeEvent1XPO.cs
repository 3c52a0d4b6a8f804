/*
 * Records an employee passing a registration point (TochkaRegistraciiXPO), with the pass direction
 * stored as EEventType flags. CreateByTochkaRegistraccii is the factory. It asks the employee
 * which flags apply at the point and drops the event when the answer is Pass. Otherwise it fills
 * the employee, the working area, the region and the flags, and then sets the time through
 * SetTZAndTimeInTZ. DetailV turns the flags into a readable text, using AddDetailByEnterExitType
 * for the enter and exit parts. KeriWorktimeEvent1XPO adds a card value and a computed string id
 * built from the card, the point's Oid and the time.
 */
using System;

using DevExpress.Xpo;

using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Events.WorktimeEvents
{
    /// <summary>
    /// The attribute names TochkaRegistracii because this class has no Source property. SourceV
    /// returns the same point.
    /// </summary>
    [RealtimeDeviceEvent("TochkaRegistracii")]
    public class WorktimeEvent1XPO : Event1XPO
    {
        #region --- Constructor

        public WorktimeEvent1XPO(Session session)
            : base(session)
        {
        }

        #endregion

        #region Work Events

        /// <summary>
        /// Appends typeName to strDetail only when every bit of type is set in EventType. A ", "
        /// separator comes first if the text is not empty, and the working area name plus " - "
        /// comes before typeName when WorkingArea is set. With type Pass (0), the test always
        /// holds.
        /// </summary>
        private void AddDetailByEnterExitType(ref string strDetail, EEventType type, string typeName)
        {
            if ((EventType & type) == type)
            {
                strDetail += (strDetail.Length > 0 ? ", " : string.Empty) +
                    (this.WorkingArea != null ? string.Format("{0} - ", this.WorkingArea.Name) : string.Empty) + typeName;
            }
        }

        /// <summary>
        /// Flags may combine. For example, Enter|ControlPoint is 5 and Enter|Exit is 3. Pass (0)
        /// means no flag is set.
        /// </summary>
        [Flags]
        public enum EEventType
        {
            Pass = 0,
            Enter = 1,
            Exit = 2,
            ControlPoint = 4
        }

        #endregion

        #region --- Properties

        #region Properties

        private EmployerXPO employer;
        /// <summary>
        /// XPO makes one unique index over Employer, TochkaRegistracii and TimeUTC, so a second
        /// pass of the same employee at the same point and time is refused.
        /// </summary>
        [DXDisplayName(typeof(WorktimeEvent1XPO), "Timex", "Sotrudnik")]
        [DevExpress.Xpo.Indexed("TochkaRegistracii;TimeUTC", Unique = true)]
        public EmployerXPO Employer
        {
            get { return employer; }
            set { SetPropertyValue("Employer", ref employer, value); }
        }
        [DXDisplayName(typeof(WorktimeEvent1XPO), "Timex", "Sotrudnik")]
        public override EmployerXPO EmployerV
        {
            get
            {
                return this.Employer;
            }
        }

        private EEventType eventType;
        [DXDisplayName(typeof(WorktimeEvent1XPO), "Timex", "PassType")]
        public EEventType EventType
        {
            get { return eventType; }
            set { SetPropertyValue("EventType", ref eventType, value); }
        }

        private string integrationID;
        [DXDisplayName(typeof(WorktimeEvent1XPO), "Timex", "IntegrationID")]
        public string IntegrationID
        {
            get { return integrationID; }
            set
            {
                // The ordinal comparison also treats two nulls as equal, so assigning the current
                // value returns before SetPropertyValue is called.
                if (string.CompareOrdinal(integrationID, value) == 0)
                {
                    return;
                }

                SetPropertyValue<string>("IntegrationID", ref integrationID, value);
            }
        }

        private OblastXPO oblast;
        [DXDisplayName(typeof(WorktimeEvent1XPO), "Timex", "Oblast")]
        public OblastXPO Oblast
        {
            get { return oblast; }
            set { SetPropertyValue("Oblast", ref oblast, value); }
        }

        [DXDisplayName(typeof(WorktimeEvent1XPO), "Timex", "Details")]
        public override string DetailV
        {
            get
            {
                string detail = string.Empty;
                // The control-point text goes first, with no separator. For EventType 5
                // (ControlPoint|Enter) and WorkingArea named "A", the result is the
                // KontrolnayaTochka text followed by ", A - " and the Vxod text. The Exit bit is
                // unset, so nothing more is added.
                if ((EventType & EEventType.ControlPoint) == EEventType.ControlPoint)
                {
                    detail += ResManager.KontrolnayaTochka;
                }
                //детализация прохода через эту контрольную точку
                this.AddDetailByEnterExitType(ref detail, EEventType.Enter, ResManager.Vxod);
                this.AddDetailByEnterExitType(ref detail, EEventType.Exit, ResManager.Vixod);
                return detail;
            }
        }

        [DXDisplayName(typeof(WorktimeEvent1XPO), "Timex", "TochkaRegistracii")]
        public override SourceXPO SourceV
        {
            get { return this.TochkaRegistracii; }
        }

        /// <summary>
        /// Set-only override: the value is taken as a time in the zone that TimeZoneXPO.GetLocal
        /// returns for this session and goes through SetTZAndTimeInTZ.
        /// </summary>
        [DXDisplayName(typeof(WorktimeEvent1XPO), "Timex", "VremyaProxoda")]
        public override DateTime TimeSource
        {
            set { this.SetTZAndTimeInTZ(TimeZoneXPO.GetLocal(this.Session), value); }
        }

        private Nullable<DateTime> timeUTC;
        public Nullable<DateTime> TimeUTC
        {
            get { return timeUTC; }
            set { SetPropertyTimeUTC(ref timeUTC, value); }
        }
        [DXDisplayName(typeof(WorktimeEvent1XPO), "Timex", "TimeUTC")]
        public override Nullable<DateTime> TimeUTCV
        {
            get { return this.TimeUTC; }
        }
        private TochkaRegistraciiXPO tochkaRegistracii;
        [DXDisplayName(typeof(WorktimeEvent1XPO), "Timex", "TochkaRegistracii")]
        public TochkaRegistraciiXPO TochkaRegistracii
        {
            get { return tochkaRegistracii; }
            set { SetPropertyValue("TochkaRegistracii", ref tochkaRegistracii, value); }
        }

        public override string TypeV
        {
            get { return "WorktimeEvent"; }
        }

        private RabochayaOblastXPO workingArea;
        [DXDisplayName(typeof(WorktimeEvent1XPO), "Timex", "RabochayaOblast")]
        public RabochayaOblastXPO WorkingArea
        {
            get { return workingArea; }
            set { SetPropertyValue("WorkingArea", ref workingArea, value); }
        }

        #endregion

        #endregion

        #region --- Methods

        /// <summary>
        /// Returns null when emp is null or when the employee reports Pass for this point. tochka
        /// must be non-null, because its Oblast is read.
        /// </summary>
        public static WorktimeEvent1XPO CreateByTochkaRegistraccii(Session session, TochkaRegistraciiXPO tochka, EmployerXPO emp, DateTime time, TimeZoneXPO timeZone, bool isRealTime = false)
        {
            if (emp == null)
            {
                return null;
            }

            // The employee decides the direction flags for this point. Pass (0) means nothing
            // worth recording, so no object is created.
            EEventType eventType = emp.GetWorktimeEventType(tochka);
            if (eventType == EEventType.Pass)
            {
                return null;
            }

            // The initializer runs first and the time is set last. The expression yields the new
            // object, because SetTZAndTimeInTZ returns this.
            return new WorktimeEvent1XPO(session)
            {
                TochkaRegistracii = tochka,
                Employer = emp,
                WorkingArea = emp.OblastDostupa,
                Oblast = tochka.Oblast,
                EventType = eventType,
                IsRealtime = isRealTime
            }.SetTZAndTimeInTZ(timeZone, time);
        }

        /// <summary>
        /// timeUTC is passed by reference so the base overload writes the field. Returning this
        /// enables the chained call in the factory.
        /// </summary>
        public WorktimeEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            base.SetTZAndTimeInTZ(ref this.timeUTC, tz, timeInTZ);
            return this;
        }

        #endregion
    }

    /// <summary>
    /// Adds a card number stored as double and a non-persistent string id built from the card, the
    /// registration point and the time.
    /// </summary>
    public sealed class KeriWorktimeEvent1XPO : WorktimeEvent1XPO
    {
        public KeriWorktimeEvent1XPO(Session session)
            : base(session)
        {
        }

        #region --- Properties

        private double card;
        public double Card
        {
            get { return card; }
            set { SetPropertyValue("Card", ref card, value); }
        }

        /// <summary>
        /// Recomputed on every read and never stored. The id follows the current Card,
        /// TochkaRegistracii and TimeUTC values.
        /// </summary>
        [NonPersistent]
        public string UniqueID
        {
            get { return GetUniqueID(this.Card, this.TochkaRegistracii, this.TimeUTC); }
        }

        /// <summary>
        /// tochkaRegistracii must be non-null, because its Oid is read. The time adds its hash code
        /// rather than its text, and -1 when it is null. For example, card 123, Oid 7 and a null
        /// time give "123_7_-1". The card is formatted with the current culture.
        /// </summary>
        public static string GetUniqueID(double card, TochkaRegistraciiXPO tochkaRegistracii, DateTime? time)
        {
            return string.Format("{0}_{1}_{2}", card, tochkaRegistracii.Oid, time.HasValue ? time.GetHashCode() : -1);
        }

        #endregion
    }
}
