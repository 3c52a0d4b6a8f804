/*
 * Persists one access event that ties a card number, an AuthType value and an employer to a source
 * and a nullable UTC time. The Event1XPO overrides expose the employer, source and time to generic
 * event code. UniqueKey extends the base key with Ident and CardNum, so events that differ only in
 * those fields still get distinct keys. SetTZAndTimeInTZ fills in the time and returns the object.
 */
using System;

using DevExpress.Xpo;

using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.DostupRazreshen
{
    [RealtimeDeviceEvent("Source")]
    public sealed class DostupRazreshenEvent1XPO : Event1XPO
    {

        #region --- Constructor

        public DostupRazreshenEvent1XPO(Session session)
            : base(session)
        {
        }

        #endregion

        #region --- Event1XPO Members

        #region Properties

        /// <summary>
        /// Unsigned, so the card number ranges from 0 to 4294967295 and cannot be negative.
        /// </summary>
        private uint cardNum;
        public uint CardNum
        {
            get { return cardNum; }
            set { SetPropertyValue("CardNum", ref cardNum, value); }
        }

        private EmployerXPO employer;
        /// <summary>
        /// The unique index covers Employer, Source, TimeUTC, CardNum and Ident together. Only a
        /// record matching all five is refused. Two events at the same time and source with
        /// different cards are allowed.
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
        /// TimeUTC has no index attribute of its own; it is covered only as part of the composite
        /// index declared on Employer.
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
            get { return "DostupRazreshenEvent"; }
        }

        /// <summary>
        /// Joins base.UniqueKey, Ident and CardNum with underscores. For example, if the base key
        /// is "K", Ident prints as "I" and CardNum is 42, the result is "K_I_42".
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
        /// Hands timeUTC to the base overload by reference so the base assigns it, then returns
        /// this for chaining.
        /// </summary>
        public DostupRazreshenEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            SetTZAndTimeInTZ(ref this.timeUTC, tz, timeInTZ);
            return this;
        }
    }
}
