/*
 * Persists one absence of an employee as a begin time, an end time and a link to the employee.
 */
using System;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Absence of an employee from Begin to End (EmployerXPO.GetOtsutstvieByData compares dates).
    /// </summary>
    public sealed class OtsutstvieXPO : XPObject
    {
        private DateTime begin;
        private EmployerXPO employer;
        private DateTime end;

        public OtsutstvieXPO(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Until set, a DateTime holds its default, DateTime.MinValue.
        /// </summary>
        public DateTime Begin { get { return begin; } set { SetPropertyValue("Begin", ref begin, value); } }

        /// <summary>
        /// Setting it places the absence in the employee's side of the "Emp-Otsutstviya"
        /// association, which XPO keeps in step.
        /// </summary>
        [Association("Emp-Otsutstviya")]
        public EmployerXPO Employer { get { return employer; } set { SetPropertyValue("Employer", ref employer, value); } }

        public DateTime End { get { return end; } set { SetPropertyValue("End", ref end, value); } }
    }
}
