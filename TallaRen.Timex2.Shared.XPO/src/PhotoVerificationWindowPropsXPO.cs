/*
 * Persists the window properties of photo verification, each record tied to one workstation.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Window properties of photo verification kept per workstation.
    /// </summary>
    public sealed class PhotoVerificationWindowPropsXPO : XPObject
    {
        private RabochayaStanciyaXPO rabochayaStanciya;

        public PhotoVerificationWindowPropsXPO(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Many-to-one end of the association; setting it adds the record to that workstation's
        /// collection.
        /// </summary>
        [Association("RabochayaStanciya-PhotoVerificationWindowsProps")]
        public RabochayaStanciyaXPO RabochayaStanciya { get { return rabochayaStanciya; } set { SetPropertyValue("RabochayaStanciya", ref rabochayaStanciya, value); } }
    }
}
