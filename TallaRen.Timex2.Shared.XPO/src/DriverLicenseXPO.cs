using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Driver licence record owned (aggregated) by an employee.
    /// </summary>
    public sealed class DriverLicenseXPO : XPObject
    {
        public DriverLicenseXPO(Session session)
            : base(session)
        {
        }
    }
}
