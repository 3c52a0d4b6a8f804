/*
 * Records an import or export run by an operator, with the operator, an action ID string, the
 * source, a result status and a UTC time. EventType maps the action ID to a localized text through
 * ResManager, and DetailV combines operator name, that text and the status. OperatorV exposes the
 * operator to generic event code. Any action ID outside the known set makes EventType, and so
 * DetailV, throw.
 */
using System;
using DevExpress.Utils;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.Convertors;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Events.Operator
{
    [RealtimeDeviceEvent("Source")]
    public sealed class OperatorEventXPO : Event1XPO
    {
        //---------------------------------------------------
        public OperatorEventXPO(Session session) : base(session) { }
        
        //---------------------------------------------------
        public enum ECommandStatus
        {
            /// <summary>
            /// The members take the implicit values 0, 1 and 2. XPO stores enums by their
            /// underlying value, so reordering or inserting members changes the meaning of saved
            /// rows.
            /// </summary>
            Success,
            Fail,
            Break
        }

        //---------------------------------------------------
        TimexOperator2XPO timexOperator;
        public TimexOperator2XPO Operator
        {
            get
            {
                return this.timexOperator;
            }
            set
            {
                base.SetPropertyValue("Operator", ref this.timexOperator, value);
            }
        }

        //---------------------------------------------------
        string eventTypeID;
        /// <summary>
        /// Only the exact strings handled in EventType are valid. Any other value is saved but
        /// later makes EventType throw.
        /// </summary>
        public string EventTypeID
        {
            get
            {
                return this.eventTypeID;
            }
            set
            {
                base.SetPropertyValue("EventTypeID", ref this.eventTypeID, value);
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
        ECommandStatus status;
        public ECommandStatus Status
        {
            get
            {
                return this.status;
            }
            set
            {
                base.SetPropertyValue("Status", ref this.status, value);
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
        public OperatorEventXPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            this.SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
        //---------------------------------------------------
        public override string TypeV
        {
            get { return "OperatorEvent"; }
        }

        public string EventType
        {
            get
            {
                // The match is exact and case-sensitive. For example, "keriimport" does not match
                // "KeriImport". A null ID also falls through to the default branch.
                switch (EventTypeID)
                {
                    case "KeriImport" :
                        return ResManager.KeriImport;
                        
                    case "LenelImport" :
                        return ResManager.LenelImport;
                        
                    // The text does not follow the ID name: "SagemExport" maps to
                    // TerminalDownloadIdentEvents, and "SagemImport" maps to
                    // TerminalUploadEmpData.
                    case "SagemExport" : 
                        return ResManager.TerminalDownloadIdentEvents;
                        
                    case "SagemImport" :
                        return ResManager.TerminalUploadEmpData;
                        
                    case "TimexToUSB" :
                        return ResManager.TimexToUSB;
                        
                    case "USBToTimex" :
                        return ResManager.USBToTimex;

                    case "HirschImport" :
                        return ResManager.HirschImport;

                    case "CSVImport" :
                        return ResManager.CsvImport;

                    default :
                        // An unrecognised ID is treated as an error rather than shown as raw text.
                        // Every caller of DetailV sees this exception too.
                        throw new ArgumentException(string.Format("Cannot find type of {0}", EventTypeID));
                }
            }
        }
        public override string DetailV
        {
            get
            {
                // Produces "name: action (status)". For example, operator Ann, ID "CSVImport" and
                // Success give "Ann: <CsvImport text> (<Success detail>)". It throws if Operator
                // is null or the ID is unknown.
                return string.Format("{0}: {1} ({2})",
                    this.Operator.Name, EventType, Status.ToDetailString());
            }
        }

        /// <summary>
        /// Operator events override OperatorV so the operator who ran the action reaches generic
        /// event handling.
        /// </summary>
        public override TimexOperator2XPO OperatorV
        {
            get { return this.Operator; }
        }

        public override Source.SourceXPO SourceV
        {
            get { return this.Source; }
        }


        public override DateTime? TimeUTCV
        {
            get { return this.TimeUTC; }
        }

    }
}
