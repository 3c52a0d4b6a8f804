/*
 * Stores one IstekSrokDeystviyaEvent reported by a device: card number, employer, identification
 * type, source and UTC time. Each setter goes through XPO's SetPropertyValue, so the session
 * tracks the change and writes it on commit. The V-suffixed overrides expose these fields to code
 * that works with events through the Event1XPO base. UniqueKey extends the base key with Ident and
 * CardNum. Time is set either through TimeUTC or through SetTZAndTimeInTZ, which passes the
 * backing field to the base class together with a zone and a zone-local time.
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
    public sealed class IstekSrokDeystviyaEventXPO : Event1XPO
    {
        //---------------------------------------------------
        public IstekSrokDeystviyaEventXPO(Session session) : base(session) { }

        //---------------------------------------------------
        uint cardNum;
        public uint CardNum
        {
            get 
            { 
                return this.cardNum; 
            }
            set 
            { 
                // SetPropertyValue compares the old and new value and raises a change notification
                // only when they differ, so the session knows the object is modified.
                base.SetPropertyValue("CardNum", ref this.cardNum, value); 
            }
        }
        //---------------------------------------------------
        EmployerXPO employer;
        /// <summary>
        /// XPO builds one unique index over Employer plus Source, TimeUTC, CardNum and Ident. The
        /// database rejects a second row with the same five values, so saving the same report twice
        /// fails.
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
        public IstekSrokDeystviyaEventXPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            // The field is passed by reference, so the base overload writes the result straight
            // into timeUTC. Returning this lets a caller chain the call after construction.
            this.SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
        //---------------------------------------------------
        public override string TypeV
        {
            // This string equals the ID of an entry in EventTypeXPO.ListRealtimeEvents. Changing
            // it breaks the match to that entry.
            get { return "IstekSrokDeystviyaEvent"; }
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
                // Ident is formatted by its enum name and CardNum as a decimal number. For
                // example, base key "K", Ident Card and CardNum 4711 give "K_Card_4711", so two
                // reports that differ only in card or identification type get different keys.
                return string.Format("{0}_{1}_{2}", base.UniqueKey, Ident, CardNum);
            }
        }
    }
}
