/*
 * Records that an operation failed, holding the OperationXPO and a UTC time. SourceV and DetailV
 * read through Operation, so it must be set first.
 */
using System;
using DevExpress.Utils;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.Convertors;
using TallaRen.Timex2.Shared.XPO.Operation;

namespace TallaRen.Timex2.Shared.XPO.Events.Info
{
    public sealed class OperationFailedEventXPO : Event1XPO
    {
        //---------------------------------------------------
        public OperationFailedEventXPO(Session session) : base(session) { }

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
        public OperationFailedEventXPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            // timeUTC is written by the base overload through the reference. The method returns
            // this for chaining.
            this.SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
        //---------------------------------------------------
        public override string TypeV
        {
            // Equals the ID "OperationFailedEvent" in EventTypeXPO.ListRealtimeEvents.
            get { return "OperationFailedEvent"; }
        }

        public override string DetailV
        {
            get
            {
                // Yields "operator: operation type". For example, operator X and type Y give "X:
                // Y". It throws when Operation is null.
                return string.Format("{0}: {1}", this.Operation.TimexOperator2, this.Operation.OperationType);
            }
        }

        public override Source.SourceXPO SourceV
        {
            // The operation's device stands as this event's source.
            get { return this.Operation.Device; }
        }


        public override DateTime? TimeUTCV
        {
            get { return this.TimeUTC; }
        }
    }
}
