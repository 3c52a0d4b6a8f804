/*
 * Stores a linkage event bound to a Source and a nullable UTC time. Unlike the other events, it
 * overrides DetailV to show the source's DescriptionV as the event detail.
 */
namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.Common
{
	/// <summary>
	/// 167772918 - Связка по тригеру
	/// </summary>
	[RealtimeDeviceEvent("Source")]

	public class TriggerLinkageEvent : Event1XPO
	{
		#region Handlers For Overrides


		#endregion

		#region On Loaded

		#endregion

		#region Ctors

		public TriggerLinkageEvent(DevExpress.Xpo.Session session)
			: base(session)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// DetailV dereferences Source with no check, so Source must be set before DetailV is read;
		/// with a null Source the getter throws NullReferenceException.
		/// </summary>
		public override string DetailV
		{
			get
			{
				return Source.DescriptionV;
			}
		}

		private Timex2.Shared.XPO.Source.SourceXPO source;
		public Timex2.Shared.XPO.Source.SourceXPO Source
		{
			get
			{
				return source;
			}
			set
			{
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
		/// The unique index on TimeUTC with Source allows at most one such event per source per
		/// instant.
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
			get { return "TriggerLinkageEvent"; }
		}
		#endregion

		public TriggerLinkageEvent SetTZAndTimeInTZ(TallaRen.Timex2.Shared.XPO.TimeZoneXPO tz, System.DateTime timeInTZ)
		{
			SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
			return this;
		}
		#endregion
	}
}
