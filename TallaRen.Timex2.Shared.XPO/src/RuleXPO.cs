/*
 * Persists one rule of a rounding setting.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Rule of a rounding setting (OkruglenieXPO.Rules).
    /// </summary>
    public sealed class RuleXPO : XPObject
    {
        private OkruglenieXPO okruglenie;

        public RuleXPO(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Single end of "Okruglenie-Rule"; setting it adds the rule to that rounding setting.
        /// </summary>
        [Association("Okruglenie-Rule")]
        public OkruglenieXPO Okruglenie { get { return okruglenie; } set { SetPropertyValue("Okruglenie", ref okruglenie, value); } }
    }
}
