/*
 * Persistent XPO class for a moved day, with no members beyond its session constructor.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Moved day (PerenosiXpoCollection).
    /// </summary>
    public sealed class PerenosDnyaXPO : XPObject
    {
        public PerenosDnyaXPO(Session session)
            : base(session)
        {
        }
    }
}
