/*
 * Persistent record tied to one operator's settings row through a named XPO association; its only
 * own member is that reference.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Source.Operator
{
    /// <summary>
    /// Saved control layout of an operator.
    /// </summary>
    public sealed class ControlLayoutXPO : XPObject
    {
        private TimexOperatorSettingsXPO timexOperatorSettings;

        public ControlLayoutXPO(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// The association name must match the one on the settings side, or XPO cannot pair the two
        /// ends.
        /// </summary>
        [Association("ControlLayout-TimexOperatorSettings")]
        public TimexOperatorSettingsXPO TimexOperatorSettings { get { return timexOperatorSettings; } set { SetPropertyValue("TimexOperatorSettings", ref timexOperatorSettings, value); } }
    }
}
