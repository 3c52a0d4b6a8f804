/*
 * Stores a named photo-verification setup with a comment and owns a collection of windows. The
 * collection is the many end of the association that PhotoVerificationWindowXPO.PhotoVerification
 * points back to.
 */
using DevExpress.Xpo;

using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.XPO {
	public sealed class PhotoVerificationXPO : XPObject {
		public PhotoVerificationXPO(Session session) : base(session) { }

		string comment;
		[DbType("NTEXT"), DXDisplayName(typeof(PhotoVerificationXPO), "Timex", "Comment")]
		public string Comment {
			get { return comment; }
			set { SetPropertyValue("Comment", ref comment, value); }
		}

		string name;
		[DXDisplayName(typeof(PhotoVerificationXPO), "Timex", "Nazvanie")]
		public string Name {
			get { return name; }
			set { SetPropertyValue("Name", ref name, value); }
		}

		/// <summary>
		/// Changes to this collection and to each window's PhotoVerification reference are kept in
		/// step by XPO.
		/// </summary>
		[Association("PhotoVerification-PhotoVerificationWindow")]
		public XPCollection<PhotoVerificationWindowXPO> PhotoVerificationWindows { get { return GetCollection<PhotoVerificationWindowXPO>("PhotoVerificationWindows"); } }

		public override void AfterConstruction() {
			base.AfterConstruction();
			// New setups start with the same localized default name as new windows.
			Name = ResManager.Noviy;
		}
		public override string ToString() { return Name; }
	}
}
