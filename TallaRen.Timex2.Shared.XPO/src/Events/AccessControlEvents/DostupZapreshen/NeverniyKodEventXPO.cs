/*
 * Stores one NeverniyKodEvent from a device, with card number, employer, identification type,
 * source and UTC time held in XPO-tracked fields. The Event1XPO overrides return these fields so
 * generic event code can read type, source, employer and time without knowing the concrete class.
 * UniqueKey adds Ident and CardNum to the base key.
 */
using System;
using DevExpress.Utils;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.Convertors;
using TallaRen.Timex2.Shared.XPO.Operation;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.DostupZapreshen
{
    [RealtimeDeviceEvent("Source")]
    public sealed class NeverniyKodEventXPO : Event1XPO
    {
        //---------------------------------------------------
        public NeverniyKodEventXPO(Session session) : base(session) { }

        //---------------------------------------------------
        uint cardNum;
        public uint CardNum
        {
            get { 
                return this.cardNum; 
            }
            set { 
                // SetPropertyValue marks the object modified only when the value actually changes.
                base.SetPropertyValue("CardNum", ref this.cardNum, value); 
            }
        }

        //---------------------------------------------------
        EmployerXPO employer;
        /// <summary>
        /// Together with Source, TimeUTC, CardNum and Ident, Employer forms a unique database
        /// index. Saving a second identical report throws on commit.
        /// </summary>
        [IndexedAttribute("Source;TimeUTC;CardNum;Ident", Unique = true)]
        public EmployerXPO Employer
        {
            get
            {
                return this.employer;
            }

            set
            {
                base.SetPropertyValue("Employer", ref this.employer, value);
            }
        }

        //---------------------------------------------------
        AuthType ident;
        public AuthType Ident
        {
            get 
            { 
                return this.ident; 
            }
            set 
            { 
                base.SetPropertyValue("Ident", ref this.ident, value); 
            }
        }
        //---------------------------------------------------
        Source.SourceXPO source;
        public Source.SourceXPO Source 
        {
            get 
            { 
                return this.source; 
            }
            set
            {
                base.SetPropertyValue("Source", ref this.source, value); 
            }
        }
        //---------------------------------------------------
        DateTime? timeUTC;
        public DateTime? TimeUTC
        {
            get { return this.timeUTC; }
            set { SetPropertyTimeUTC(ref this.timeUTC, value); }
        }
        //---------------------------------------------------
        public NeverniyKodEventXPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            // The base call writes into timeUTC by reference. Returning this allows construction
            // and time assignment in one expression.
            this.SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
        //---------------------------------------------------
        public override string TypeV
        {
            // Must stay equal to the matching ID in EventTypeXPO.ListRealtimeEvents for lookups by
            // ID to find this type.
            get { return "NeverniyKodEvent"; }
        }

        public override Source.SourceXPO SourceV
        {
            get { return this.Source; }
        }

        public override EmployerXPO EmployerV
        {
            get { return this.Employer; }
        }

        public override DateTime? TimeUTCV
        {
            get { return this.TimeUTC; }
        }

        public override string UniqueKey
        {
            get
            {
                // For example, base key "K", Ident Code and CardNum 0 give "K_Code_0". A zero card
                // number still appears in the key.
                return string.Format("{0}_{1}_{2}", base.UniqueKey, Ident, CardNum);
            }
        }
    }
}
