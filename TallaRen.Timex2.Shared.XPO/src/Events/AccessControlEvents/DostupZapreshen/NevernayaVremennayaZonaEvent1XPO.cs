/*
 * Stores an access event made of a card number, an AuthType value, an employer, a source and a
 * nullable UTC time. The Event1XPO overrides expose employer, source and time, and TypeV returns
 * the constant type string. UniqueKey adds Ident and CardNum to the base key, so records differing
 * only in those fields stay apart. SetTZAndTimeInTZ assigns the time and returns the instance for
 * chaining.
 */
using System;

using DevExpress.Xpo;

using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.DostupZapreshen
{
    [RealtimeDeviceEvent("Source")]
    public sealed class NevernayaVremennayaZonaEvent1XPO : Event1XPO
    {

        #region --- Constructor

        public NevernayaVremennayaZonaEvent1XPO(Session session)
            : base(session)
        {
        }

        #endregion

        #region --- Event1XPO Members

        #region Properties

        /// <summary>
        /// Held as uint, so it cannot be negative and tops out at 4294967295.
        /// </summary>
        private uint cardNum;
        public uint CardNum
        {
            get { return cardNum; }
            set { SetPropertyValue("CardNum", ref cardNum, value); }
        }

        private EmployerXPO employer;
        /// <summary>
        /// The Indexed attribute creates one unique index over Employer plus Source, TimeUTC,
        /// CardNum and Ident. Duplicates are refused only when all five columns match. Different
        /// cards at the same moment and source remain allowed.
        /// </summary>
        [DevExpress.Xpo.Indexed("Source;TimeUTC;CardNum;Ident", Unique = true)]
        public EmployerXPO Employer
        {
            get { return employer; }
            set { SetPropertyValue("Employer", ref employer, value); }
        }
        public override EmployerXPO EmployerV
        {
            get
            {
                return this.Employer;
            }
        }

        private AuthType ident;
        public AuthType Ident
        {
            get { return ident; }
            set { SetPropertyValue("Ident", ref ident, value); }
        }

        private SourceXPO source;
        public SourceXPO Source
        {
            get { return source; }
            set { SetPropertyValue("Source", ref source, value); }
        }
        public override SourceXPO SourceV
        {
            get
            {
                return this.Source;
            }
        }

        /// <summary>
        /// Has no index of its own; uniqueness uses TimeUTC only inside the composite index on
        /// Employer.
        /// </summary>
        private Nullable<DateTime> timeUTC;
        public Nullable<DateTime> TimeUTC
        {
            get { return timeUTC; }
            set { SetPropertyTimeUTC(ref timeUTC, value); }
        }
        public override Nullable<DateTime> TimeUTCV
        {
            get { return TimeUTC; }
        }

        public override string TypeV
        {
            get { return "NevernayaVremennayaZonaEvent"; }
        }

        /// <summary>
        /// Concatenates base.UniqueKey, Ident and CardNum with underscores. Base key "K", Ident
        /// printing as "I" and CardNum 5 give "K_I_5".
        /// </summary>
        public override string UniqueKey
        {
            get
            {
                return string.Format("{0}_{1}_{2}", base.UniqueKey, this.Ident, this.CardNum);
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// The base overload receives the backing field by reference and writes it. Returns this
        /// for chaining.
        /// </summary>
        public NevernayaVremennayaZonaEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            SetTZAndTimeInTZ(ref this.timeUTC, tz, timeInTZ);
            return this;
        }
    }
}
