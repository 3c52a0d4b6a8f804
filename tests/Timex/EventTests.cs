/*
 * Tests for the Timex event XPO classes: access events stored with a time zone and read back,
 * change notifications under property names, the unique key of access events, and worktime events
 * built from an employee's work area and control-point group. Pass builds a realtime
 * allowed-access event at 10:00 on 1 January 2020 in TimexData's Yekaterinburg zone, which most
 * checks depend on. Data is committed in one TimexUnitOfWork and read back in a fresh one.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.XPO;
using TallaRen.Timex2.Shared.XPO.Events;
using TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.DostupRazreshen;
using TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.DostupZapreshen;
using TallaRen.Timex2.Shared.XPO.Events.WorktimeEvents;
using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;
using Xunit;

namespace Tests.Timex
{
    public class EventTests
    {
        public EventTests() { TimexData.EnsureRows(); }

        static DostupRazreshenEvent1XPO Pass(Session uow, SourceXPO door, EmployerXPO emp, AuthType ident)
        {
            return new DostupRazreshenEvent1XPO(uow) { Source = door, Employer = emp, CardNum = 1234, Ident = ident, IsRealtime = true }
                .SetTZAndTimeInTZ(TimexData.Yekaterinburg(uow), new DateTime(2020, 1, 1, 10, 0, 0));
        }

        // An access event stored with its zone and read back with its derived texts; only
        // realtime events are in RealtimeEventCollection.
        [Fact]
        public void AccessEventKeepsItsZoneTimeAndDescribesItself()
        {
            int oid, otherOid;
            using (var uow = new TimexUnitOfWork())
            {
                var ev = Pass(uow, new SourceXPO(uow) { Name = "Door" }, new EmployerXPO(uow) { LastName = "Ev" }, AuthType.Button);
                var other = Pass(uow, new SourceXPO(uow) { Name = "Door" }, new EmployerXPO(uow) { LastName = "Ev" }, AuthType.Button);
                // The same kind of event, but not realtime, so RealtimeEventCollection must leave
                // it out.
                other.IsRealtime = false;
                uow.CommitChanges();
                oid = ev.Oid;
                otherOid = other.Oid;
            }
            using (var uow = new TimexUnitOfWork())
            {
                var ev = uow.GetObjectByKey<DostupRazreshenEvent1XPO>(oid);
                // 10:00 in Yekaterinburg, five hours ahead of UTC, is 05:00 UTC. TimeSource keeps
                // the 10:00 that was given.
                Assert.Equal(new DateTime(2020, 1, 1, 5, 0, 0), ev.TimeUTC);
                Assert.Equal(new DateTime(2020, 1, 1, 10, 0, 0), ev.TimeSource);
                // Shown in this machine's zone, with the event zone's lead over it.
                var local = TimeZoneInfo.ConvertTimeFromUtc(ev.TimeUTC.Value, TimeZoneInfo.Local);
                // On a machine running on UTC, local is 05:00 and lead is 10 − 5 = 5, so the text
                // is "01.01.2020 05:00:00 (+5 ч)". A lead of 0 adds nothing.
                var lead = (int)(ev.TimeSource - local).TotalHours;
                Assert.Equal(local.ToString("dd.MM.yyyy HH:mm:ss") + (lead > 0 ? " (+" + lead + " ч)" : lead < 0 ? " (" + lead + " ч)" : ""),
                    ev.TimeUTC2LocalWithTimeZoneOffset);
                Assert.Equal("Доступ разрешён", ev.TypeDescription);
                Assert.Equal("DostupRazreshenEvent", ev.EvType.ID);
                // UniqueKey ends with the Ident name and the card number 1234.
                Assert.EndsWith("_Button_1234", ev.UniqueKey);
                // TimeServerUTC lies within a minute of now.
                Assert.True((DateTime.UtcNow - ev.TimeServerUTC).TotalMinutes < 1);
                // Setting Session binds the collection to this unit of work.
                var realtime = new RealtimeEventCollection { Session = uow };
                Assert.Contains(realtime, e => e.Oid == oid);
                Assert.DoesNotContain(realtime, e => e.Oid == otherOid);
            }
        }

        // Changes are reported under the names of the properties set: Source on every event that
        // has one, and the settings' span of days.
        [Fact]
        public void ChangesAreReportedUnderThePropertyNames()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var door = new SourceXPO(uow) { Name = "Door" };
                // Every concrete exported Event1XPO type with a Source property, each created
                // through its constructor that takes a Session.
                var types = typeof(Event1XPO).Assembly.GetExportedTypes()
                    .Where(t => typeof(Event1XPO).IsAssignableFrom(t) && !t.IsAbstract && t.GetProperty("Source") != null);
                foreach (var type in types)
                {
                    var ev = (XPBaseObject)Activator.CreateInstance(type, uow);
                    string changed = null;
                    // Only the first name reported is kept, so a later change made as a side
                    // effect cannot hide it.
                    ev.Changed += (sender, args) => changed = changed ?? args.PropertyName;
                    type.GetProperty("Source").SetValue(ev, door, null);
                    // Both sides carry the type name, so a failure says which event type reported
                    // the wrong property.
                    Assert.Equal(type.Name + ".Source", type.Name + "." + changed);
                }
                var settings = new GeneralSettingsXPO(uow);
                string settingsChanged = null;
                settings.Changed += (sender, args) => settingsChanged = args.PropertyName;
                settings.OperationsVisibleSpanOfDays = 3;
                Assert.Equal("OperationsVisibleSpanOfDays", settingsChanged);
            }
        }

        // Unique index over Employer, Source, TimeUTC, CardNum and Ident; DetailV by Ident flags.
        [Fact]
        public void DuplicateEventFailsTheCommitAndDetailFollowsTheIdentFlags()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var door = new SourceXPO(uow) { Name = "Door" };
                var emp = new EmployerXPO(uow) { LastName = "Dup" };
                Pass(uow, door, emp, AuthType.Button);
                // The extra Ident flag makes this key differ from the first, so both commit.
                Pass(uow, door, emp, AuthType.Button | (AuthType)2);
                uow.CommitChangesWithConstraint();
                // Same employee, source, time, card and Ident as the first event, so the commit
                // throws ConstraintViolationException.
                Pass(uow, door, emp, AuthType.Button);
                Assert.Throws<DevExpress.Xpo.ConstraintViolationException>(() => uow.CommitChangesWithConstraint());

                var shluz = new NarushenieRejimaShluzaEventXPO(uow) { Ident = AuthType.Button | (AuthType)2 };
                // With the Button flag, DetailV gives the exit-button text. With only the other
                // flag it is null.
                Assert.Equal("Кнопка выхода", shluz.DetailV);
                shluz.Ident = (AuthType)2;
                Assert.Null(shluz.DetailV);
            }
        }

        // The worktime event made for an employee passing a registration point.
        [Fact]
        public void WorktimeEventIsCreatedFromTheEmployeesAreaAndControlGroup()
        {
            int empOid, pointOid, oblastOid;
            using (var uow = new TimexUnitOfWork())
            {
                var point = new TochkaRegistraciiXPO(uow) { Name = "Gate" };
                var oblast = new OblastXPO(uow);
                oblast.TochkiRegistracii.Add(point);
                var area = new RabochayaOblastXPO(uow) { Name = "A" };
                area.OblastiVxoda.Add(oblast);
                var group = new GruppaKontrolnixTochekXPO(uow);
                group.KontolnieTochki.Add(new KontrolnayaTochkaXPO(uow) { TochkaRegistracii = point });
                var emp = new EmployerXPO(uow) { LastName = "Wt", OblastDostupa = area, GruppaKontrolnixTochek = group };
                uow.CommitChanges();
                empOid = emp.Oid; pointOid = point.Oid; oblastOid = oblast.Oid;
            }
            using (var uow = new TimexUnitOfWork())
            {
                var emp = uow.GetObjectByKey<EmployerXPO>(empOid);
                var point = uow.GetObjectByKey<TochkaRegistraciiXPO>(pointOid);
                // The point is in an entry area of the employee's work area and in the employee's
                // control-point group, so both Enter and ControlPoint are set.
                Assert.Equal(WorktimeEvent1XPO.EEventType.Enter | WorktimeEvent1XPO.EEventType.ControlPoint, emp.GetWorktimeEventType(point));
                var ev = WorktimeEvent1XPO.CreateByTochkaRegistraccii(uow, point, emp, new DateTime(2020, 2, 3, 9, 0, 0), TimexData.Yekaterinburg(uow), true);
                Assert.Equal("Контрольная точка, A - Вход", ev.DetailV);
                Assert.Equal(oblastOid, ev.Oblast.Oid);
                // 09:00 in Yekaterinburg is 04:00 UTC.
                Assert.Equal(new DateTime(2020, 2, 3, 4, 0, 0), ev.TimeUTC);
                // The point's Oid appears in both leading places, and the null last argument gives
                // -1.
                Assert.Equal(pointOid + "_" + pointOid + "_-1", KeriWorktimeEvent1XPO.GetUniqueID(pointOid, point, null));
            }
        }

        // No event for a plain pass or no employee; a point both in and out gives both parts.
        [Fact]
        public void WorktimeEventTypeBranches()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var point = new TochkaRegistraciiXPO(uow) { Name = "Both" };
                var oblast = new OblastXPO(uow);
                oblast.TochkiRegistracii.Add(point);
                var area = new RabochayaOblastXPO(uow) { Name = "B" };
                area.OblastiVxoda.Add(oblast);
                area.OblastiVixoda.Add(oblast);
                var tz = TimeZoneXPO.GetLocal(uow);
                // An employee with no work area and no group gets no event: null.
                Assert.Null(WorktimeEvent1XPO.CreateByTochkaRegistraccii(uow, point, new EmployerXPO(uow), DateTime.Now, tz));
                Assert.Null(WorktimeEvent1XPO.CreateByTochkaRegistraccii(uow, point, null, DateTime.Now, tz));
                var ev = WorktimeEvent1XPO.CreateByTochkaRegistraccii(uow, point, new EmployerXPO(uow) { OblastDostupa = area }, DateTime.Now, tz);
                // The area lists the point's region for both entry and exit, so the detail names
                // both parts, entry first.
                Assert.Equal("B - Вход, B - Выход", ev.DetailV);
            }
        }
    }
}
