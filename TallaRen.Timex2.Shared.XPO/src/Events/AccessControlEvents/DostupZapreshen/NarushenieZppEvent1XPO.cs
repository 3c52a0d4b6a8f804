/*
 * Records one access event with a card number, an AuthType value, an employer, a source and a
 * nullable UTC time. Generic Event1XPO code reads the employer, source and time through the
 * overrides, and TypeV gives the fixed type string. UniqueKey appends Ident and CardNum to the
 * base key, so events that differ only in those values still get separate keys. SetTZAndTimeInTZ
 * writes the time and returns the same instance.
 */
using System;

using DevExpress.Xpo;

using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.DostupZapreshen
{
    [RealtimeDeviceEvent("Source")]
    public sealed class NarushenieZppEvent1XPO : Event1XPO
    {

        #region --- Constructor

        public NarushenieZppEvent1XPO(Session session)
            : base(session)
        {
        }

        #endregion

        #region --- Event1XPO Members

        #region Properties

        /// <summary>
        /// Stored as uint, so values run from 0 to 4294967295.
        /// </summary>
        private uint cardNum;
        public uint CardNum
        {
            get { return cardNum; }
            set { SetPropertyValue("CardNum", ref cardNum, value); }
        }

        private EmployerXPO employer;
        /// <summary>
        /// XPO builds one unique index over Employer, Source, TimeUTC, CardNum and Ident. A record
        /// is refused only when all five equal those of an existing record. Different cards at the
        /// same source and moment can therefore coexist.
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
        /// Not indexed on its own; TimeUTC takes part in uniqueness only through the five-column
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
            get { return "NarushenieZppEvent"; }
        }

        /// <summary>
        /// Formats as base key, Ident and CardNum separated by underscores. With base key "K",
        /// Ident printing as "I" and CardNum 7, the key is "K_I_7".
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
        /// The base overload gets the field by reference and can write it itself. Returning this
        /// allows chaining after construction.
        /// </summary>
        public NarushenieZppEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            SetTZAndTimeInTZ(ref this.timeUTC, tz, timeInTZ);
            return this;
        }
    }
}
