/*
 * Persistent XPO class for a command type, with no members beyond its session constructor.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Command type (CommandTypesXpoCollection).
    /// </summary>
    public sealed class CommandTypeXPO : XPObject
    {
        public CommandTypeXPO(Session session)
            : base(session)
        {
        }
    }
}
