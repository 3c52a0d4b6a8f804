/*
 * Persistent XPO class for a permission, with no members beyond its session constructor.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Permission (RazresheniyaXpoCollection).
    /// </summary>
    public sealed class RazreshenieXPO : XPObject
    {
        public RazreshenieXPO(Session session)
            : base(session)
        {
        }
    }
}
