/*
 * Persistent row that references a filter and an operator's settings through two named
 * associations. Both ends are marked obsolete but keep their mapping, so existing rows still load.
 */
using System;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Source.Operator
{
    /// <summary>
    /// Obsolete realtime event settings, still mapped from operator settings and filters.
    /// </summary>
    public sealed class EventSettingsXPO : XPObject
    {
        private FilterControlXPO filterControl;
        private TimexOperatorSettingsXPO timexOperatorSettings;

        public EventSettingsXPO(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// SetPropertyValue records the change, so the session saves it on commit; the Obsolete
        /// mark only warns callers at compile time.
        /// </summary>
        [Association("FilterControl-RealtimeEventsSettings"), Obsolete]
        public FilterControlXPO FilterControl { get { return filterControl; } set { SetPropertyValue("FilterControl", ref filterControl, value); } }

        [Association("RealtimeEventsSettings-TimexOperatorSettings"), Obsolete]
        public TimexOperatorSettingsXPO TimexOperatorSettings { get { return timexOperatorSettings; } set { SetPropertyValue("TimexOperatorSettings", ref timexOperatorSettings, value); } }
    }
}
