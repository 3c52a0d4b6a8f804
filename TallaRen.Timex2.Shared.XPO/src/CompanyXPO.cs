/*
 * Persistent XPO class for a company, with no members of its own.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Company.
    /// </summary>
    public sealed class CompanyXPO : XPObject
    {
        public CompanyXPO(Session session)
            : base(session)
        {
        }
    }
}
