using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Company.
    /// </summary>
    public sealed class CompanyXPO : XPObject
    {
        private string name;

        public CompanyXPO(Session session)
            : base(session)
        {
        }

        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }

        public override string ToString()
        {
            return Name;
        }
    }
}
