/*
 * Stores one event record that holds a SourceXPO and a nullable UTC time. Event1XPO callers reach
 * these values through the SourceV and TimeUTCV overrides instead of the concrete properties.
 * TypeV identifies the record with a fixed string, and SetTZAndTimeInTZ writes the time and
 * returns the instance.
 */
using System;

using DevExpress.Xpo;

using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.Common
{
    public sealed class DeviceDisconnectedEvent1XPO : Event1XPO
    {

        #region --- Constructor

        public DeviceDisconnectedEvent1XPO(Session session)
            : base(session)
        {
        }

        #endregion

        #region --- Event1XPO Members

        #region Properties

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

        private Nullable<DateTime> timeUTC;
        /// <summary>
        /// The Indexed attribute makes TimeUTC and Source one unique composite key. A duplicate
        /// source-and-time pair for this class fails when it is stored.
        /// </summary>
        [DevExpress.Xpo.Indexed("Source", Unique = true)]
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
            get { return "DeviceDisconnectedEvent"; }
        }

        #endregion

        /// <summary>
        /// timeUTC is passed by reference to the base overload, which can therefore write the field
        /// itself. The method returns this so creation and time setting fit in one expression.
        /// </summary>
        public DeviceDisconnectedEvent1XPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ)
        {
            SetTZAndTimeInTZ(ref this.timeUTC, tz, timeInTZ);
            return this;
        }

        #endregion
    }
}
