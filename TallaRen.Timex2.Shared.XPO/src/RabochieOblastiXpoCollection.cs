using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Collection of work areas, read by Device1XPO to pick employees for a terminal.
    /// </summary>
    public sealed class RabochieOblastiXpoCollection : XPCollection<RabochayaOblastXPO>
    {
    }
}
