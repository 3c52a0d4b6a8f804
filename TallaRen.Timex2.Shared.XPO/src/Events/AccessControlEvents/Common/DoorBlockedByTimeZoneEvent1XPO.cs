/*
 * Stores one door event as an XPO object tied to a Source and a nullable UTC time. Base-class code
 * reads both through the SourceV and TimeUTCV overrides, and TypeV supplies the fixed type string.
 */
namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.Common
{
	/// <summary>
	/// 16308074 - Дверь закрытана по времени
	///событие формируется  если дверь было переведено в режим  Заперта согласно графику работы, заложенному в ПО
	/// </summary>
	[RealtimeDeviceEvent("Source")]
	
	public sealed class DoorBlockedByTimeZoneEvent1XPO : Event1XPO
	{
		#region Handlers For Overrides


		#endregion

		#region On Loaded

		#endregion

		#region Ctors

		public DoorBlockedByTimeZoneEvent1XPO(DevExpress.Xpo.Session session)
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
				// The "Source" string has to match the property name, because XPO uses it for
				// change tracking; rename the property without this string and the change is
				// reported under a name that no longer exists.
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
		/// The unique index covers TimeUTC plus Source, so the database refuses a second event of
		/// this class from the same source at the same instant.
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
			get { return "DoorBlockedByTimeZone"; }
		}
		#endregion

		public DoorBlockedByTimeZoneEvent1XPO SetTZAndTimeInTZ(TallaRen.Timex2.Shared.XPO.TimeZoneXPO tz, System.DateTime timeInTZ)
		{
			SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
			return this;
		}
		#endregion
	}
}
