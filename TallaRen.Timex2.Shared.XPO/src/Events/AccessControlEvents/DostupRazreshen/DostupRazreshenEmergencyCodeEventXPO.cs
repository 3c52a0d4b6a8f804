/*
 * Stores an access event with its card number, Ident, EmployerXPO, Source and nullable UTC time as
 * one XPO object. EmployerV, SourceV and TimeUTCV pass these to base-class code. UniqueKey extends
 * the base key with Ident and CardNum so that events differing only in those stay distinct.
 * SetTZAndTimeInTZ fills the time and returns the object for chaining.
 */
using DevExpress.Xpo;
using System;
using TallaRen.Timex2.Shared.XPO.Source;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.DostupRazreshen
{
    /// <summary>
    /// 167772256 - Дост разрешен - Код экстренной ситуации
    /// </summary>
    [RealtimeDeviceEvent("Source")]
    public class DostupRazreshenEmergencyCodeEventXPO : Event1XPO
    {
        #region On Loaded

        #endregion

        #region Ctors

        public DostupRazreshenEmergencyCodeEventXPO(Session session)
            : base(session)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// CardNum is an unsigned value that defaults to 0 when no card is set, and that 0 then
        /// appears in UniqueKey.
        /// </summary>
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
        /// The one unique index in this class covers Employer, Source, TimeUTC, CardNum and Ident
        /// together. The same source and time may therefore repeat as long as the card, ident or
        /// employer differ.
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
        /// TimeUTC has no index of its own here, unlike the door events, so uniqueness depends only
        /// on the composite index on Employer.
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
                //при изменении соответствующее изменения в PPSHelper.cs
                return "DostupRazreshenEmergencyCodeEvent"; 
            }
        }

        #endregion

        #region UniqueKey

        /// <summary>
        /// Appends Ident and CardNum to the base key, separated by underscores. For example, base
        /// key "K", Ident rendering as "A" and CardNum 42 give "K_A_42"; with no card set the key
        /// ends in "_0".
        /// </summary>
        public override string UniqueKey
        {
            get
            {
                return string.Format("{0}_{1}_{2}",  base.UniqueKey, Ident, CardNum);
            }
        }


        #endregion
        /// <summary>
        /// Passes the backing field by reference so the base overload writes timeUTC from tz and
        /// timeInTZ, and returns this so the call can be chained onto creation.
        /// </summary>
        public DostupRazreshenEmergencyCodeEventXPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
        #endregion
    }
}
