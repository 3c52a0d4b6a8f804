using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Source.Operator
{
    /// <summary>
    /// Interface language chosen in an operator's settings.
    /// </summary>
    public sealed class LanguageXPO : XPObject
    {
        public LanguageXPO(Session session)
            : base(session)
        {
        }
    }
}
