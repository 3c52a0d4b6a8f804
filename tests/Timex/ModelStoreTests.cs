/*
 * Round-trips an employee with one absence through three units of work: it creates and commits,
 * then finds by a LastName criterion and deletes, then shows that criteria queries no longer
 * return the employee while a lookup by key still gives the object, flagged as deleted.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.XPO;
using Xunit;

namespace Tests.Timex
{
    public class ModelStoreTests
    {
        // Create, commit, find by criteria and by key, follow an association, delete.
        [Fact]
        public void ObjectsSurviveAUnitOfWorkAndCanBeFoundAndDeleted()
        {
            // The Guid suffix makes the criterion match only this run's employee.
            var lastName = "Store" + Guid.NewGuid().ToString("N");
            int oid;
            using (var uow = new TimexUnitOfWork())
            {
                var emp = new EmployerXPO(uow) { LastName = lastName, Name = "Ivan" };
                emp.Otsutstviya.Add(new OtsutstvieXPO(uow) { Begin = new DateTime(2020, 1, 1), End = new DateTime(2020, 1, 5) });
                uow.CommitChanges();
                oid = emp.Oid;
            }
            using (var uow = new TimexUnitOfWork())
            {
                // The ? in the criterion is bound to lastName, so the value is never spliced into
                // the text.
                var found = uow.FindObject<EmployerXPO>(CriteriaOperator.Parse("LastName = ?", lastName));
                Assert.Equal(oid, found.Oid);
                Assert.Equal(new DateTime(2020, 1, 5), found.Otsutstviya.Single().End);
                found.Delete();
                uow.CommitChanges();
            }
            using (var uow = new TimexUnitOfWork())
            {
                Assert.Null(uow.FindObject<EmployerXPO>(CriteriaOperator.Parse("LastName = ?", lastName)));
                // After deletion, the object can still be fetched by key with IsDeleted set, even
                // though the criteria search above returned null.
                Assert.True(uow.GetObjectByKey<EmployerXPO>(oid).IsDeleted);
            }
        }
    }
}
