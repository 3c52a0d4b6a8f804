using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Department of a company.
    /// </summary>
    public sealed class DepartmentXPO : XPObject
    {
        private CompanyXPO company;
        private string name;

        public DepartmentXPO(Session session)
            : base(session)
        {
        }

        [Association("Categories-Departments")]
        public XPCollection<CategoryXPO> Categories { get { return GetCollection<CategoryXPO>("Categories"); } }

        public CompanyXPO Company { get { return company; } set { SetPropertyValue("Company", ref company, value); } }

        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }

        public override string ToString()
        {
            return Name;
        }
    }
}
