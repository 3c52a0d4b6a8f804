/*
 * Stores an access event with card number, Ident, EmployerXPO, Source and nullable UTC time as one
 * XPO object. The V overrides expose the employer, source and time to base-class code. UniqueKey
 * widens the base key with Ident and CardNum, and SetTZAndTimeInTZ fills the time and returns the
 * object for chaining.
 */
using DevExpress.Xpo;
using System;
using TallaRen.Timex2.Shared.XPO.Source;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.DostupZapreshen
{
    /// <summary>
    /// 167772284 - Дверь деактивирована
    /// </summary>
    [RealtimeDeviceEvent("Source")]
    public sealed class DverDeaktivirovanaEvent1XPO : Event1XPO
    {
        #region On Loaded

        #endregion

        #region Ctors

        public DverDeaktivirovanaEvent1XPO(Session session)
            : base(session)
        {
        }

        #endregion

        #region Properties

        uint cardNum;
        public uint CardNum
        {
            get
            {
                return cardNum;
            }
            set
            {
                SetPropertyValue("CardNum", ref cardNum, value);
            }
        }

        private EmployerXPO employer;
        /// <summary>
        /// The unique index covers Employer, Source, TimeUTC, CardNum and Ident as one key, so
        /// events repeat for a source and time only when another of these columns differs.
        /// </summary>
        [Indexed("Source;TimeUTC;CardNum;Ident", Unique = true)]
        public EmployerXPO Employer
        {
            get
            {
                return employer;
            }
            set
            {
                SetPropertyValue("Employer", ref employer, value);
            }
        }

        public override EmployerXPO EmployerV
        {
            get
            {
                return Employer;
            }
        }

        AuthType ident;
        public AuthType Ident
        {
            get
            {
                return ident;
            }
            set
            {
                SetPropertyValue("Ident", ref ident, value);
            }
        }

        private SourceXPO source;
        public SourceXPO Source
        {
            get
            {
                return source;
            }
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

        private DateTime? timeUTC;
        /// <summary>
        /// No index sits on TimeUTC alone here, so a repeated time from one source is refused only
        /// when every column of the composite index matches.
        /// </summary>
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
        #endregion

        #region Methods

        #region TypeV

        public override string TypeV
        {
            get
            {
                return "DverDeaktivirovanaEvent";
            }
        }

        #endregion

        #region UniqueKey

        /// <summary>
        /// Joins the base key, Ident and CardNum with underscores. For example, base "K", Ident
        /// rendering "A" and CardNum 0 (no card set) yield "K_A_0".
        /// </summary>
        public override string UniqueKey
        {
            get
            {
                return string.Format("{0}_{1}_{2}", base.UniqueKey, Ident, CardNum);
            }
        }


        #endregion
        /// <summary>
        /// Hands timeUTC by reference to the base overload, which fills it from tz and timeInTZ,
        /// and returns this for chaining after construction.
        /// </summary>
        public DverDeaktivirovanaEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
        #endregion
    }
}
