/*
 * Stores one NarushenieRejimaShluzaEvent reported by a device: card number, employer,
 * identification type, source and UTC time, each written through XPO's change-tracking setter. The
 * overrides feed these values to code that handles events through Event1XPO. DetailV yields an
 * exit-button text when the identification flags include Button. UniqueKey appends Ident and
 * CardNum to the base key.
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
    public sealed class NarushenieRejimaShluzaEventXPO : Event1XPO
    {
        //---------------------------------------------------
        public NarushenieRejimaShluzaEventXPO(Session session)
            : base(session)
        { }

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
                // Passing the field by reference lets SetPropertyValue store the value and flag
                // the object as changed in one step.
                base.SetPropertyValue("CardNum", ref this.cardNum, value); 
            }
        }
        //---------------------------------------------------
        EmployerXPO employer;
        /// <summary>
        /// A unique index over Employer, Source, TimeUTC, CardNum and Ident. The database refuses a
        /// duplicate of all five values.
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
        public NarushenieRejimaShluzaEventXPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            // The base overload fills timeUTC through the reference. The method returns this so
            // the call can be chained.
            this.SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
        //---------------------------------------------------
        public override string TypeV
        {
            // Matches the ID "NarushenieRejimaShluzaEvent" in EventTypeXPO.ListRealtimeEvents.
            get { return "NarushenieRejimaShluzaEvent"; }
        }

        public override string DetailV
        {
            get
            {
                // This tests a bit with AND instead of checking equality, so any Ident that
                // contains Button still yields the text. For example, Button combined with another
                // flag returns ResManager.ExitButton. An Ident without that bit yields null, which
                // leaves the detail empty.
                return (this.Ident & AuthType.Button) == AuthType.Button ?
                    TallaRen.Timex2.Shared.CommonClasses.ResManager.ExitButton :
                    null;
            }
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
                // The key is built as base key, Ident name and card number joined by underscores.
                // For example, "K", Button and 15 give "K_Button_15".
                return string.Format("{0}_{1}_{2}", base.UniqueKey, Ident, CardNum);
            }
        }
    }
}
