/*
 * Stores a door event that also carries a card number, an Ident value and the matching
 * EmployerXPO, besides the Source and the UTC time. The employer is exposed to base-class code
 * through EmployerV. Two unique indexes apply: TimeUTC with Source, and Employer with Source,
 * TimeUTC, CardNum and Ident.
 */
namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.Common
{
	/// <summary>
	/// 167765323 - Дверь разблокирована первой картой
	/// Данное событие формируется при поднесении сотрудником к считывателю своей карты после того, 
	/// как она будет активирована первой. 
	/// При этом программным обеспечением открывается дверь, а также подается звуковой и световой 
	/// сигналы на считывателе.
	/// </summary>
	[RealtimeDeviceEvent("Source")]

	public class DoorUnblockedByFirstCardXPO : Event1XPO
	{
		#region Handlers For Overrides


		#endregion

		#region On Loaded

		#endregion

		#region Ctors

		public DoorUnblockedByFirstCardXPO(DevExpress.Xpo.Session session)
			: base(session)
		{
		}

		#endregion

		#region Properties

		uint cardNum;
		public uint CardNum
		{
			get
			{
				return cardNum;
			}
			set
			{
				// CardNum is a uint, so an unset card reads as 0 rather than null.
				SetPropertyValue("CardNum", ref cardNum, value);
			}
		}

		private EmployerXPO employer;
		/// <summary>
		/// The unique index spans Employer, Source, TimeUTC, CardNum and Ident together. The
		/// narrower TimeUTC index further down already stops two rows sharing a source and time, so
		/// this one rejects nothing beyond that.
		/// </summary>
		[DevExpress.Xpo.Indexed("Source;TimeUTC;CardNum;Ident", Unique = true)]
		public EmployerXPO Employer
		{
			get
			{
				return employer;
			}
			set
			{
				SetPropertyValue("Employer", ref employer, value);
			}
		}

		public override EmployerXPO EmployerV
		{
			get
			{
				return Employer;
			}
		}

		AuthType ident;
		public AuthType Ident
		{
			get
			{
				return ident;
			}
			set
			{
				SetPropertyValue("Ident", ref ident, value);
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
		/// The unique index on TimeUTC with Source allows only one event of this class per source
		/// per instant, whatever the card or employer.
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
			get { return "DoorUnblockedByFirstCard"; }
		}
		#endregion

		/// <summary>
		/// Passes the field by reference so the base overload sets timeUTC from tz and timeInTZ,
		/// then returns this so the call can be chained after the constructor.
		/// </summary>
		public DoorUnblockedByFirstCardXPO SetTZAndTimeInTZ(TallaRen.Timex2.Shared.XPO.TimeZoneXPO tz, System.DateTime timeInTZ)
		{
			SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
			return this;
		}
		#endregion
	}
}
