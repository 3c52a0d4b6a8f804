using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Passport record owned (aggregated) by an employee.
    /// </summary>
    public sealed class PassportXPO : XPObject
    {
        public PassportXPO(Session session)
            : base(session)
        {
        }
    }
}
