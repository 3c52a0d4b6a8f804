/*
 * Persists a named category that links many departments and many employees and belongs to one
 * operator settings record. XPO pairs each association with its other end by name, so a category
 * and a department see each other through matching "Categories-Departments" collections.
 */
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source.Operator;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Named selection of departments and employees kept in an operator's settings; a satellite
    /// category belongs to a filter of the same name.
    /// </summary>
    public sealed class CategoryXPO : XPObject
    {
        private string name;
        private bool satellite;
        private TimexOperatorSettingsXPO timexOperatorSettings;

        public CategoryXPO(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// The name must equal the one on DepartmentXPO.Categories; XPO matches the two ends by
        /// this string.
        /// </summary>
        [Association("Categories-Departments")]
        public XPCollection<DepartmentXPO> Departments { get { return GetCollection<DepartmentXPO>("Departments"); } }

        /// <summary>
        /// Many-to-many link to employees; its other end must carry the same association name.
        /// </summary>
        [Association("Categories-Emploee")]
        public XPCollection<EmployerXPO> Emploee { get { return GetCollection<EmployerXPO>("Emploee"); } }

        /// <summary>
        /// SetPropertyValue stores the value and raises change notification, so XPO knows to save
        /// it.
        /// </summary>
        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }

        public bool Satellite { get { return satellite; } set { SetPropertyValue("Satellite", ref satellite, value); } }

        /// <summary>
        /// Single-reference end of this association; setting it places the category in one settings
        /// record.
        /// </summary>
        [Association("Categories-TimexOperatorSettings")]
        public TimexOperatorSettingsXPO TimexOperatorSettings { get { return timexOperatorSettings; } set { SetPropertyValue("TimexOperatorSettings", ref timexOperatorSettings, value); } }
    }
}
