/*
 * Persists one access event with a card number, an AuthType value, an employer, a source and a
 * nullable UTC time. Code handling any Event1XPO reads these through the overrides and identifies
 * the class through TypeV. UniqueKey adds Ident and CardNum to the base key, so events differing
 * only in those fields get distinct keys. SetTZAndTimeInTZ sets the time via the base and returns
 * the object.
 */
using System;

using DevExpress.Xpo;

using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.DostupZapreshen
{
    [RealtimeDeviceEvent("Source")]
    public sealed class NeverniyUrovenDoostupaEvent1XPO : Event1XPO
    {
        public NeverniyUrovenDoostupaEvent1XPO(Session session)
            : base(session)
        {
        }

        #region --- Event1XPO Members

        #region Properties

        /// <summary>
        /// Unsigned 32-bit, so the card number lies between 0 and 4294967295.
        /// </summary>
        private uint cardNum;
        public uint CardNum
        {
            get { return cardNum; }
            set { SetPropertyValue("CardNum", ref cardNum, value); }
        }

        private EmployerXPO employer;
        /// <summary>
        /// A unique index across Employer, Source, TimeUTC, CardNum and Ident. A record is rejected
        /// only when all five match. Events for different cards at the same moment and source are
        /// accepted.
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
        /// Carries no index of its own and counts toward uniqueness only through the composite
        /// index on Employer.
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
            get { return "NeverniyUrovenDoostupaEvent"; }
        }

        /// <summary>
        /// Returns base.UniqueKey, Ident and CardNum separated by underscores. For a base key "K",
        /// Ident printing as "I" and CardNum 9, the key is "K_I_9".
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
        /// Passes timeUTC by reference so the base overload can assign it, then returns this.
        /// </summary>
        public NeverniyUrovenDoostupaEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            SetTZAndTimeInTZ(ref this.timeUTC, tz, timeInTZ);
            return this;
        }
    }

}
