/*
 * Persists a department with its company and the categories that include it.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Department of a company.
    /// </summary>
    public sealed class DepartmentXPO : XPObject
    {
        private CompanyXPO company;

        public DepartmentXPO(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// A plain reference with no Association, so CompanyXPO keeps no list of its departments.
        /// </summary>
        public CompanyXPO Company { get { return company; } set { SetPropertyValue("Company", ref company, value); } }

        [Association("Categories-Departments")]
        public XPCollection<CategoryXPO> Categories { get { return GetCollection<CategoryXPO>("Categories"); } }
    }
}
