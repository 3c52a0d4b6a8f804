/*
 * Stores one access-control event, a card read on a device, as a persisted record built on
 * Event1XPO, holding card number, employee, authentication type, source and UTC time. The base
 * class's virtual accessors (EmployerV, SourceV, TimeUTCV, TypeV) are overridden to return these
 * stored fields. UniqueKey adds Ident and CardNum to the base key. SetTZAndTimeInTZ passes a time
 * zone and a time in that zone to the base helper, which receives timeUTC by reference.
 */
using System;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.DostupZapreshen {
	[RealtimeDeviceEvent("Source")]
	public sealed class ZaderjkaSchitivaniyaEventXPO : Event1XPO {
		public ZaderjkaSchitivaniyaEventXPO(Session session) : base(session) { }

		uint cardNum;
		public uint CardNum {
			get { return cardNum; }
			set { SetPropertyValue("CardNum", ref cardNum, value); }
		}

		EmployerXPO employer;
		/// <summary>
		/// The unique index covers Source, TimeUTC, CardNum and Ident, so the database refuses to
		/// save a second row with the same four values.
		/// </summary>
		[Indexed("Source;TimeUTC;CardNum;Ident", Unique = true)]
		public EmployerXPO Employer {
			get { return employer; }
			set { SetPropertyValue("Employer", ref employer, value); }
		}
		public override EmployerXPO EmployerV { get { return Employer; } }

		AuthType ident;
		public AuthType Ident {
			get { return ident; }
			set { SetPropertyValue("Ident", ref ident, value); }
		}

		Source.SourceXPO source;
		public Source.SourceXPO Source {
			get { return source; }
			set { SetPropertyValue("Source", ref source, value); }
		}
		public override Source.SourceXPO SourceV { get { return Source; } }

		DateTime? timeUTC;
		public DateTime? TimeUTC {
			get { return timeUTC; }
			// The time is written through the base SetPropertyTimeUTC helper instead of
			// SetPropertyValue.
			set { SetPropertyTimeUTC(ref timeUTC, value); }
		}
		public override DateTime? TimeUTCV { get { return TimeUTC; } }

		/// <summary>
		/// A fixed type tag that stays the same for every instance of this class.
		/// </summary>
		public override string TypeV { get { return "ZaderjkaSchitivaniyaEvent"; } }

		/// <summary>
		/// Уникальный ключ для одинаковых событий
		/// </summary>
		public override string UniqueKey { get { return string.Format("{0}_{1}_{2}", base.UniqueKey, Ident, CardNum); } }

		/// <summary>
		/// Returns this so the call can be chained right after construction, for example new
		/// ZaderjkaSchitivaniyaEventXPO(session).SetTZAndTimeInTZ(tz, t).
		/// </summary>
		public ZaderjkaSchitivaniyaEventXPO SetTZAndTimeInTZ(TimeZoneXPO tz, DateTime timeInTZ) {
			SetTZAndTimeInTZ(ref timeUTC, tz, timeInTZ);
			return this;
		}
	}
}
