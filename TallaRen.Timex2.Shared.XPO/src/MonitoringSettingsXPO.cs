using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Monitoring settings of a workstation, created with it.
    /// </summary>
    public sealed class MonitoringSettingsXPO : XPObject
    {
        public MonitoringSettingsXPO(Session session)
            : base(session)
        {
        }
    }
}
