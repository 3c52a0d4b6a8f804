/*
 * Stores one device event as an XPO object tied to a Source and a nullable UTC time. SourceV and
 * TimeUTCV expose these through the base type. TypeV returns a fixed string that is shorter than
 * the class name.
 */
namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.Common
{
    /// <summary>
    /// 167772889 - Срабатывание входа
    /// </summary>
    [RealtimeDeviceEvent("Source")]

    public sealed class SrabativanieVhodaEventXPO : Event1XPO
    {
        #region Handlers For Overrides


        #endregion

        #region On Loaded

        #endregion

        #region Ctors

        public SrabativanieVhodaEventXPO(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        #endregion

        #region Properties

        private Timex2.Shared.XPO.Source.SourceXPO source;
        public Timex2.Shared.XPO.Source.SourceXPO Source
        {
            get
            {
                return source;
            }
            set
            {
                // XPO tracks the change under this literal, so it must be renamed together with
                // the property.
                SetPropertyValue("Source", ref source, value);
            }

        }

        public override TallaRen.Timex2.Shared.XPO.Source.SourceXPO SourceV
        {
            get
            {
                return Source;
            }
        }

        private System.Nullable<System.DateTime> timeUTC;
        /// <summary>
        /// The unique index over TimeUTC and Source makes a second event of this class from the
        /// same source at the same time fail to save.
        /// </summary>
        [DevExpress.Xpo.Indexed("Source", Unique = true)]
        public System.Nullable<System.DateTime> TimeUTC
        {
            get
            {
                return this.timeUTC;
            }
            set
            {
                SetPropertyTimeUTC(ref this.timeUTC, value);
            }
        }
        public override System.Nullable<System.DateTime> TimeUTCV
        {
            get
            {
                return TimeUTC;
            }
        }
        #endregion

        #region Methods

        #region TypeV

        public override string TypeV
        {
            // The string drops the XPO suffix of the class name. Renaming the class leaves it
            // unchanged, while editing it changes what any comparison against TypeV matches.
            get { return "SrabativanieVhodaEvent"; }
        }
        #endregion

        public SrabativanieVhodaEventXPO SetTZAndTimeInTZ(TallaRen.Timex2.Shared.XPO.TimeZoneXPO tz, System.DateTime timeInTZ)
        {
            SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
            return this;
        }
        #endregion
    }
}
