/*
 * Stores one named window within a photo-verification setup: a title, a comment, four free-text
 * custom fields and an owned filter. PhotoVerification links it to its parent PhotoVerificationXPO
 * through the "PhotoVerification-PhotoVerificationWindow" association. A new window gets a
 * localized default title in AfterConstruction.
 */
using DevExpress.Xpo;

using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO {
	public sealed class PhotoVerificationWindowXPO : XPObject {
		public PhotoVerificationWindowXPO(Session session) : base(session) { }

		string comment;
		[DbType("NTEXT"), DXDisplayName(typeof(PhotoVerificationWindowXPO), "Timex", "Comment")]
		public string Comment {
			get { return comment; }
			set { SetPropertyValue("Comment", ref comment, value); }
		}

		string customField1;
		[DXDisplayName(typeof(PhotoVerificationWindowXPO), "Timex", "CustomField1")]
		public string CustomField1 {
			get { return customField1; }
			set { SetPropertyValue("CustomField1", ref customField1, value); }
		}

		string customField2;
		[DXDisplayName(typeof(PhotoVerificationWindowXPO), "Timex", "CustomField2")]
		public string CustomField2 {
			get { return customField2; }
			set { SetPropertyValue("CustomField2", ref customField2, value); }
		}

		string customField3;
		[DXDisplayName(typeof(PhotoVerificationWindowXPO), "Timex", "CustomField3")]
		public string CustomField3 {
			get { return customField3; }
			set { SetPropertyValue("CustomField3", ref customField3, value); }
		}

		string customField4;
		[DXDisplayName(typeof(PhotoVerificationWindowXPO), "Timex", "CustomField4")]
		public string CustomField4 {
			get { return customField4; }
			set { SetPropertyValue("CustomField4", ref customField4, value); }
		}

		FilterControlXPO filter;
		/// <summary>
		/// Aggregated marks the filter as owned, so XPO deletes it together with the window.
		/// </summary>
		[Aggregated]
		public FilterControlXPO Filter {
			get { return filter; }
			set { SetPropertyValue("Filter", ref filter, value); }
		}

		string name;
		[DXDisplayName(typeof(PhotoVerificationWindowXPO), "Timex", "Title")]
		public string Name {
			get { return name; }
			set { SetPropertyValue("Name", ref name, value); }
		}

		PhotoVerificationXPO photoVerification;
		/// <summary>
		/// The reference end of the association. Setting it places the window in the parent's
		/// PhotoVerificationWindows collection.
		/// </summary>
		[Association("PhotoVerification-PhotoVerificationWindow")]
		public PhotoVerificationXPO PhotoVerification {
			get { return photoVerification; }
			set { SetPropertyValue("PhotoVerification", ref photoVerification, value); }
		}

		public override void AfterConstruction() {
			base.AfterConstruction();
			// AfterConstruction runs only for newly created objects, so windows loaded from the
			// database keep their stored name.
			Name = ResManager.Noviy;
		}
		/// <summary>
		/// Returns the name field, which is null if no name was set.
		/// </summary>
		public override string ToString() { return name; }
	}
}
