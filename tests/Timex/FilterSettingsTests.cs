/*
 * Checks the event catalogue and per-operator settings against the shared store. The constructor
 * seeds the catalogue rows first. Each test writes and commits in one TimexUnitOfWork, then reads
 * back in a fresh one, so the assertions see stored values and not objects still held by the
 * writing session. One test keeps only a WeakReference to a finished unit of work after running
 * its lookups, then forces garbage collection.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.XPO;
using TallaRen.Timex2.Shared.XPO.Events;
using TallaRen.Timex2.Shared.XPO.Source.Operator;
using Xunit;

namespace Tests.Timex
{
    public class FilterSettingsTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the catalogue check runs before each one;
        /// EnsureRows only adds rows that are missing.
        /// </summary>
        public FilterSettingsTests() { TimexData.EnsureRows(); }

        // Event types by ID, the default filter set, view settings per type.
        [Fact]
        public void EventTypesFiltersAndViewSettingsAreFound()
        {
            // Alpha 128 is not the default 255, so the later ToArgb comparison also proves that
            // the alpha channel is stored, not only RGB.
            var color = Color.FromArgb(128, 10, 20, 30);
            using (var uow = new TimexUnitOfWork())
            {
                // The settings object is registered with the unit of work by its constructor, so
                // no reference needs to be kept for CommitChanges to save it.
                new EventViewSettingsXPO(uow) { EventType = EventTypeXPO.GetTypeByID(uow, "DoorBlockedByRemote"), Color = color };
                uow.CommitChanges();
            }
            using (var uow = new TimexUnitOfWork())
            {
                var type = EventTypeXPO.GetTypeByID(uow, "DostupRazreshenEvent");
                Assert.Equal("Доступ разрешён", type.IDDescription);
                var filters = EventFilterXPO.CreateEventFilterCollection(uow);
                // Assert.Equal compares the two sequences element by element, so the filters must
                // come back in the same order as ListRealtimeEvents.
                Assert.Equal(EventTypeXPO.ListRealtimeEvents.Select(t => t.Item1), filters.Select(f => f.EventType.ID));
                Assert.All(filters, f => Assert.True(f.Show));
                var settings = EventViewSettingsXPO.GetByType(uow, EventTypeXPO.GetTypeByID(uow, "DoorBlockedByRemote"));
                Assert.Equal(color.ToArgb(), settings.Color.ToArgb());
                // An unknown ID is expected to throw InvalidOperationException rather than return
                // null.
                Assert.Throws<InvalidOperationException>(() => EventTypeXPO.GetTypeByID(uow, "NoSuchEvent"));
            }
        }

        // The per-session look-up caches let a finished session go.
        [Fact]
        public void LookUpCachesReleaseAFinishedSession()
        {
            // The unit of work is created in a separate method, so no local variable in this frame
            // keeps it reachable.
            var session = LookUpInAFinishedSession();
            // The first collection queues finalizers, WaitForPendingFinalizers runs them, and the
            // second collection reclaims whatever only those finalizers were holding.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Assert.False(session.IsAlive);
        }

        /// <summary>
        /// NoInlining keeps the unit of work in its own stack frame, so the JIT cannot extend its
        /// lifetime into the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static WeakReference LookUpInAFinishedSession()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var type = EventTypeXPO.GetTypeByID(uow, "NarushenieZppEvent");
                // A stored settings row gives GetByType a real match to look up in this session.
                new EventViewSettingsXPO(uow) { EventType = type };
                uow.CommitChanges();
                EventViewSettingsXPO.GetByType(uow, type);
                // Only a weak reference leaves the method, so after the using block ends, any
                // strong reference left could come only from the look-up code.
                return new WeakReference(uow);
            }
        }

        // Operator settings defaults and the by-name look-ups; saved filter period.
        [Fact]
        public void OperatorSettingsGiveTheirFiltersAndCategoriesByName()
        {
            int opOid;
            using (var uow = new TimexUnitOfWork())
            {
                // The Guid suffix keeps the operator name unique across reruns against the same
                // persistent store.
                var op = new TimexOperator2XPO(uow) { Name = "op" + Guid.NewGuid().ToString("N") };
                new TimexOperatorSettingsXPO(uow) { TimexOperator2 = op };
                uow.CommitChanges();
                opOid = op.Oid;
            }
            using (var uow = new TimexUnitOfWork())
            {
                var op = uow.GetObjectByKey<TimexOperator2XPO>(opOid);
                var settings = TimexOperatorSettingsXPO.ByOperator(uow, op);
                // A fresh settings row is expected to start in first-run mode, with autoscroll on
                // and the interval control on the current year.
                Assert.True(settings.IsFirstRun);
                Assert.True(settings.ListEventsPanelAutoscroll);
                Assert.Equal(DateTime.Now.Year, settings.IntervalControlSettings.Year);
                var listEvents = TimexOperatorSettingsXPO.ByOperatorAndFilterName(uow, op, "ListEvents");
                Assert.Equal(EventTypeXPO.ListRealtimeEvents.Count, listEvents.EventFilters.Count);
                // Assert.Same needs the category lookup to return the very instance held by the
                // filter, which holds within one session.
                Assert.Same(listEvents.Category, TimexOperatorSettingsXPO.ByOperatorAndCategoryName(uow, op, "ListEvents"));

                // No filter named Mine exists yet, so this call is expected to create one, with a
                // category of the same name and a full filter set.
                var mine = TimexOperatorSettingsXPO.ByOperatorAndFilterName(uow, op, "Mine");
                Assert.Equal("Mine", mine.Category.Name);
                Assert.Equal(EventTypeXPO.ListRealtimeEvents.Count, mine.EventFilters.Count);
                uow.CommitChanges();
                // After the commit, the same lookup finds the stored object instead of making a
                // second one.
                Assert.Same(mine, TimexOperatorSettingsXPO.ByOperatorAndFilterName(uow, op, "Mine"));
                // The lowercase name does not return the committed Mine category instance.
                Assert.NotSame(mine.Category, TimexOperatorSettingsXPO.ByOperatorAndCategoryName(uow, op, "mine"));

                // Worked example: the date comes from DateFrom or DateTo and the time of day from
                // TimeFrom or TimeTo, so 2020-03-04 with 08:30:15.250 gives 2020-03-04
                // 08:30:15.250, and the 23:00 on DateTo is replaced by 17:00.
                mine.DateFrom = new DateTime(2020, 3, 4);
                mine.TimeFrom = new DateTime(1900, 1, 1, 8, 30, 15, 250);
                mine.DateTo = new DateTime(2020, 3, 5, 23, 0, 0);
                mine.TimeTo = new DateTime(1900, 1, 1, 17, 0, 0);
                Assert.Equal(new DateTime(2020, 3, 4, 8, 30, 15, 250), mine.SavedDateTimeFrom);
                Assert.Equal(new DateTime(2020, 3, 5, 17, 0, 0), mine.SavedDateTimeTo);
            }
        }
    }
}
