/*
 * Persistent XPO class for a role, with no members beyond its session constructor.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Role (RoliXpoCollection).
    /// </summary>
    public sealed class RoleXPO : XPObject
    {
        public RoleXPO(Session session)
            : base(session)
        {
        }
    }
}
