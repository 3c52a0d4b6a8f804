/*
 * Records that an operation started, holding the OperationXPO and a UTC time. Source and detail
 * come from Operation, which must therefore be set before they are read.
 */
using System;
using DevExpress.Utils;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.Convertors;
using TallaRen.Timex2.Shared.XPO.Operation;

namespace TallaRen.Timex2.Shared.XPO.Events.Info
{
    public sealed class OperationStartedEventXPO : Event1XPO
    {
        //---------------------------------------------------
        public OperationStartedEventXPO(Session session) : base(session) { }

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
        public OperationStartedEventXPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            // The base overload writes timeUTC through the reference. The method returns this for
            // chaining.
            this.SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
        //---------------------------------------------------
        public override string TypeV
        {
            // Equals the ID "OperationStartedEvent" in EventTypeXPO.ListRealtimeEvents.
            get { return "OperationStartedEvent"; }
        }

        public override string DetailV
        {
            get
            {
                // Gives "operator: operation type". For example, operator X and type Y give "X:
                // Y". It throws if Operation is null.
                return string.Format("{0}: {1}", this.Operation.TimexOperator2, this.Operation.OperationType);
            }
        }

        public override Source.SourceXPO SourceV
        {
            // The source is read from Operation.Device.
            get { return this.Operation.Device; }
        }


        public override DateTime? TimeUTCV
        {
            get { return this.TimeUTC; }
        }

    }
}
