/*
 * Records that an operation completed, holding the OperationXPO and a UTC time. Source and detail
 * text are both derived from Operation, so it must be set before they are read.
 */
using System;
using DevExpress.Utils;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.Convertors;
using TallaRen.Timex2.Shared.XPO.Operation;

namespace TallaRen.Timex2.Shared.XPO.Events.Info
{
    public sealed class OperationCompletedEventXPO : Event1XPO
    {
        //---------------------------------------------------
        public OperationCompletedEventXPO(Session session) : base(session) { }

        //---------------------------------------------------
        OperationXPO operation;
        public OperationXPO Operation
        {
            get
            {
                return this.operation;
            }
            set
            {
                base.SetPropertyValue("Operation", ref this.operation, value);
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
        public OperationCompletedEventXPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            // Stores the value into timeUTC through the reference. Returning this allows chaining.
            this.SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
        //---------------------------------------------------
        public override string TypeV
        {
            // Equals the ID "OperationCompletedEvent" in EventTypeXPO.ListRealtimeEvents.
            get { return "OperationCompletedEvent"; }
        }

        public override string DetailV
        {
            get
            {
                // Formats as "operator: operation type". For example, operator X and type Y give
                // "X: Y". Reading this with a null Operation throws.
                return string.Format("{0}: {1}", this.Operation.TimexOperator2, this.Operation.OperationType);
            }
        }

        public override Source.SourceXPO SourceV
        {
            // Taken from Operation.Device, so the event has no source of its own.
            get { return this.Operation.Device; }
        }


        public override DateTime? TimeUTCV
        {
            get { return this.TimeUTC; }
        }
    }
}
