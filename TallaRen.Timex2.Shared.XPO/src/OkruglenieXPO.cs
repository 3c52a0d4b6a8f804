using System;
using DevExpress.Xpo;

using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO {
	public sealed class OkruglenieXPO : XPObject {
		public OkruglenieXPO(Session session) : base(session) { }

		string name;
		public string Name {
			get { return name; }
			set { SetPropertyValue("Name", ref name, value); }
		}

		int roundTo;
		public int RoundTo {
			get { return roundTo; }
			set { SetPropertyValue("RoundTo", ref roundTo, value); }
		}

		[NonPersistent]
		public string LocalizedName { get { return ResManager.GetString(Name); } }

		[Association("Okruglenie-Rule")]
		public XPCollection<RuleXPO> Rules { get { return GetCollection<RuleXPO>("Rules"); } }
		
		/// <summary>
		/// Rounds to a multiple of RoundTo minutes. An exact multiple stays, a remainder below
		/// startMinute rounds down, otherwise it rounds up. With RoundTo 15 and startMinute 8, 67
		/// minutes gives 60 and 68 gives 75.
		/// </summary>
		public TimeSpan GetRoundedTime(TimeSpan time, int startMinute) {
			// Zero turns rounding off and keeps the modulo below from dividing by zero.
			if (RoundTo == 0)
				return time;

			int remainder = Convert.ToInt32(time.TotalMinutes) % RoundTo;
			return TimeSpan.FromMinutes(Convert.ToInt32((remainder == 0 || remainder < startMinute ? time.Subtract(new TimeSpan(0, remainder, 0)) : time.Add(new TimeSpan(0, RoundTo - remainder, 0))).TotalMinutes));
		}

		public override string ToString() { return RoundTo.ToString(System.Globalization.CultureInfo.InvariantCulture); }
	}
}
