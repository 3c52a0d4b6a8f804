/*
 * Persists one access event holding a card number, an AuthType value, an employer, a source and a
 * nullable UTC time. EmployerV, SourceV and TimeUTCV hand these to code that works with any
 * Event1XPO, and TypeV names the record with a constant. UniqueKey extends the base key with Ident
 * and CardNum, which keeps keys distinct for events that differ only there. SetTZAndTimeInTZ sets
 * the time through the base class.
 */
using System;

using DevExpress.Xpo;

using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.DostupZapreshen
{
    [RealtimeDeviceEvent("Source")]
    public sealed class NeizvestniyIdentificatorEvent1XPO : Event1XPO
    {

        #region --- Constructor

        public NeizvestniyIdentificatorEvent1XPO(Session session)
            : base(session)
        {
        }

        #endregion

        #region --- Event1XPO Members

        #region Properties

        /// <summary>
        /// An unsigned 32-bit card number, from 0 to 4294967295.
        /// </summary>
        private uint cardNum;
        public uint CardNum
        {
            get { return cardNum; }
            set { SetPropertyValue("CardNum", ref cardNum, value); }
        }

        private EmployerXPO employer;
        /// <summary>
        /// A five-column unique index made up of Employer, Source, TimeUTC, CardNum and Ident. A
        /// save fails only if all five match an existing row. Two readings of different cards at
        /// one source and time are both kept.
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
        /// TimeUTC carries no index of its own; it enters uniqueness only as a column of the index
        /// declared on Employer.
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
            get { return "NeizvestniyIdentificatorEvent"; }
        }

        /// <summary>
        /// Built as base.UniqueKey, Ident and CardNum joined by underscores. If the base key is
        /// "K", Ident prints as "I" and CardNum is 100, the key becomes "K_I_100".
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
        /// Passes timeUTC by reference so the base overload assigns it, and returns this so the
        /// call can be chained.
        /// </summary>
        public NeizvestniyIdentificatorEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            SetTZAndTimeInTZ(ref this.timeUTC, tz, timeInTZ);
            return this;
        }
    }
}
