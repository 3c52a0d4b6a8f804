/*
 * Records that an operation was cancelled, holding the OperationXPO and a UTC time. Source and
 * detail are not stored here; both are read through Operation. For this reason Operation must be
 * set before SourceV or DetailV is used.
 */
using System;
using DevExpress.Utils;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.Convertors;
using TallaRen.Timex2.Shared.XPO.Operation;

namespace TallaRen.Timex2.Shared.XPO.Events.Info
{
    public sealed class OperationCanceledEventXPO : Event1XPO
    {
        //---------------------------------------------------
        public OperationCanceledEventXPO(Session session) : base(session) { }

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
        public OperationCanceledEventXPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            // The base overload fills timeUTC by reference. The method returns this for chaining.
            this.SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
        //---------------------------------------------------
        public override string TypeV
        {
            // Equals the ID "OperationCanceledEvent" in EventTypeXPO.ListRealtimeEvents.
            get { return "OperationCanceledEvent"; }
        }

        public override string DetailV
        {
            get
            {
                // Produces "operator: operation type". For example, operator X and type Y give "X:
                // Y". It throws if Operation is null.
                return string.Format("{0}: {1}", this.Operation.TimexOperator2, this.Operation.OperationType);
            }
        }

        public override Source.SourceXPO SourceV
        {
            // The source is the operation's device rather than a field of this event.
            get { return this.Operation.Device; }
        }


        public override DateTime? TimeUTCV
        {
            get { return this.TimeUTC; }
        }
    }
}
