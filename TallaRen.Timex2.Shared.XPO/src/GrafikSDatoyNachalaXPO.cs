/*
 * Persisted assignment of a work schedule (GrafikRabotiXPO) to an employee from a start date.
 * Employer is one end of the "Emp-GrafikiSDatoyNachala" association. BeginningDate keeps only the
 * date part.
 */
using System;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO {
	public sealed class GrafikSDatoyNachalaXPO : XPObject {
		public GrafikSDatoyNachalaXPO(Session session) : base(session) { }

		System.DateTime beginningDate;
		[System.ComponentModel.DXDisplayName(typeof(GrafikSDatoyNachalaXPO), "Timex", "BeginningDate")]
		public System.DateTime BeginningDate {
			get { return beginningDate; }
			set {
				// The check compares against the untruncated incoming value, so a value with a
				// time of day gets past it and is then cut to its date below.
				if (BeginningDate == value) return;
				SetPropertyValue("BeginningDate", ref beginningDate, value.Date);
			}
		}

		EmployerXPO employer;
		[Association("Emp-GrafikiSDatoyNachala"), System.ComponentModel.DXDisplayName(typeof(GrafikSDatoyNachalaXPO), "Timex", "Sotrudnik")]
		public EmployerXPO Employer {
			get { return employer; }
			set { SetPropertyValue("Employer", ref employer, value); }
		}

		GrafikRabotiXPO grafik;
		[System.ComponentModel.DXDisplayName(typeof(GrafikSDatoyNachalaXPO), "Timex", "GrafikRaboti")]
		public GrafikRabotiXPO Grafik {
			get { return grafik; }
			set {
				// Assigning the same schedule instance again returns here without calling
				// SetPropertyValue.
				if (object.ReferenceEquals(Grafik, value)) return;
				SetPropertyValue("Grafik", ref grafik, value);
			}
		}

		public override string ToString() { return grafik.ToString(); }
	}
}
