/*
 * Persistent XPO class for a web user, with no members beyond its session constructor.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Web user (AspUsersXpoCollection).
    /// </summary>
    public sealed class AspUserXPO : XPObject
    {
        public AspUserXPO(Session session)
            : base(session)
        {
        }
    }
}
