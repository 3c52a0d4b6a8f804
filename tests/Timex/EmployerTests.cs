using System;
using System.Linq;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.XPO;
using Xunit;

namespace Tests.Timex
{
    public class EmployerTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the required rows are ensured before each
        /// test runs.
        /// </summary>
        public EmployerTests() { TimexData.EnsureRows(); }

        // Defaults of a new record, names, schedule and absence by date, save stamp.
        [Fact]
        public void NewEmployeeGetsDefaultsAndAnswersByDate()
        {
            int oid;
            using (var uow = new TimexUnitOfWork())
            {
                var emp = new EmployerXPO(uow) { LastName = "Smith", Name = "John", MidName = "Paul" };
                var grafik = new GrafikRabotiXPO(uow) { Name = "Day" };
                emp.GrafikiSDatoyNachala.Add(new GrafikSDatoyNachalaXPO(uow) { BeginningDate = new DateTime(2020, 1, 1), Grafik = grafik });
                emp.Otsutstviya.Add(new OtsutstvieXPO(uow) { Begin = new DateTime(2020, 2, 1), End = new DateTime(2020, 2, 3) });
                uow.CommitChanges();
                oid = emp.Oid;
            }
            // A second unit of work reads back what the commit stored, not the objects still held
            // in memory.
            using (var uow = new TimexUnitOfWork())
            {
                var emp = uow.GetObjectByKey<EmployerXPO>(oid);
                Assert.Equal(20, emp.FingerPrints.Count);
                Assert.False(emp.HasAnyFingerPrints);
                Assert.True(emp.Pin > 0);
                Assert.NotNull(emp.SagemProps.ID);
                Assert.Equal("Smith J.P.", emp.FamiliyaPlusIniciali);
                // The stamp is checked against UtcNow, so TimeForUpdate is set in UTC at save,
                // within a minute.
                Assert.True((DateTime.UtcNow - emp.TimeForUpdate).TotalMinutes < 1);
                // The day before the schedule's BeginningDate has no schedule at all.
                Assert.Null(emp.GetGrafik(new DateTime(2019, 12, 31)));
                Assert.Equal("Day", emp.GetGrafik(new DateTime(2020, 6, 1)).Name);
                Assert.NotNull(emp.GetOtsutstvieByData(new DateTime(2020, 2, 2)));
            }
        }

        // Hire, dismissal and absence bounds on the boundary day; TimeForUpdate moves only on change.
        [Fact]
        public void DateRulesHoldOnTheBoundaryDays()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var emp = new EmployerXPO(uow) { PrinyatNaRabotu = new DateTime(2020, 3, 10), Uvolen = new DateTime(2020, 4, 10) };
                emp.Otsutstviya.Add(new OtsutstvieXPO(uow) { Begin = new DateTime(2020, 5, 1, 9, 0, 0), End = new DateTime(2020, 5, 3, 18, 0, 0) });
                Assert.False(emp.EweNePrinyat(new DateTime(2020, 3, 10)));
                // Hire is by day: the hire date itself counts as hired, one second before it does
                // not.
                Assert.True(emp.EweNePrinyat(new DateTime(2020, 3, 9, 23, 59, 59)));
                // The dismissal date itself already counts as dismissed.
                Assert.True(emp.UjeUvolen(new DateTime(2020, 4, 10)));
                Assert.False(emp.UjeUvolen(new DateTime(2020, 4, 9, 23, 59, 59)));
                // With no dismissal date set, the employee is never dismissed, even at
                // DateTime.MaxValue.
                Assert.False(new EmployerXPO(uow).UjeUvolen(DateTime.MaxValue));
                // The absence runs 09:00 to 18:00, yet midnight of its first and last days still
                // matches, so only the dates are compared.
                Assert.NotNull(emp.GetOtsutstvieByData(new DateTime(2020, 5, 1)));
                Assert.NotNull(emp.GetOtsutstvieByData(new DateTime(2020, 5, 3)));
                Assert.Null(emp.GetOtsutstvieByData(new DateTime(2020, 4, 30)));
                Assert.Null(emp.GetOtsutstvieByData(new DateTime(2020, 5, 4)));
                uow.CommitChanges();

                var stamp = emp.TimeForUpdate;
                // The pause lets a new stamp differ from the old one if it is set.
                System.Threading.Thread.Sleep(20);
                // WorkPhone does not move the stamp; changing Uvolen below does.
                emp.WorkPhone = "123";
                uow.CommitChanges();
                Assert.Equal(stamp, emp.TimeForUpdate);
                emp.Uvolen = null;
                uow.CommitChanges();
                Assert.True(emp.TimeForUpdate > stamp);
            }
        }

        // Deleting stamps the record: the deleted row keeps the TimeForUpdate of that save.
        [Fact]
        public void DeletedEmployeeKeepsTheStampOfItsDeletion()
        {
            int oid;
            DateTime saved;
            using (var uow = new TimexUnitOfWork())
            {
                var emp = new EmployerXPO(uow) { LastName = "Gone" };
                uow.CommitChanges();
                oid = emp.Oid;
                saved = emp.TimeForUpdate;
            }
            System.Threading.Thread.Sleep(20);
            using (var uow = new TimexUnitOfWork())
            {
                uow.GetObjectByKey<EmployerXPO>(oid).Delete();
                uow.CommitChanges();
            }
            // A deleted record still loads by key, flagged IsDeleted, so its stamp can be read.
            var deleted = new TimexUnitOfWork().GetObjectByKey<EmployerXPO>(oid);
            Assert.True(deleted.IsDeleted);
            Assert.True(deleted.TimeForUpdate > saved);
        }

        // SetNextFreeKeys skips a key stored in the database, also by a deleted record, and one
        // held by a pending record.
        [Fact]
        public void NextFreeKeysSkipTakenValues()
        {
            EmployerXPO taken;
            using (var uow = new TimexUnitOfWork())
            {
                taken = new EmployerXPO(uow);
                uow.CommitChanges();
                // The taken record claims n + 1 for both keys and is then deleted; new records
                // must still skip n + 1.
                var n = PinXPO.GetNext();
                taken.Pin = n + 1;
                taken.SagemProps.ID = n + 1;
                uow.CommitChanges();
                taken.Delete();
                uow.CommitChanges();

                // A separate unit of work sees the deleted row only through the database.
                using (var other = new TimexUnitOfWork())
                {
                    var first = new EmployerXPO(other);
                    Assert.Equal(n + 2, first.Pin);
                    Assert.Equal(n + 2, first.SagemProps.ID);
                    first.Pin = n + 3;
                    first.SagemProps.ID = n + 3;
                    // first holds n + 3 only as a pending, uncommitted record, and second still
                    // skips it.
                    var second = new EmployerXPO(other);
                    Assert.Equal(n + 4, second.Pin);
                    Assert.Equal(n + 4, second.SagemProps.ID);
                }
            }
        }
    }
}
