using System;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Operation {
	/// <summary>
	/// Catalogue row for one operation status; operations look it up by enum value through Find.
	/// </summary>
	public sealed class OperationStatusXPO : XPObject {
		/// <summary>
		/// Stored by ordinal, so new values go at the end.
		/// </summary>
		public enum EStatus {
			Created,
			Running,
			Canceling,
			Canceled,
			Completed,
			Failed,
		}
		public OperationStatusXPO(Session session) : base(session) { }

		EStatus status;
		public EStatus Status {
			get { return status; }
			set { SetPropertyValue("Status", ref status, value); }
		}

		/// <summary>
		/// Returns the stored row for this status, or null when the table has none for it.
		/// </summary>
		public static OperationStatusXPO Find(Session session, EStatus status) {
			return session.FindObject<OperationStatusXPO>(new DevExpress.Data.Filtering.BinaryOperator("Status", status));
		}
	}
}
