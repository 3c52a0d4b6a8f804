/*
 * Exercises the Timex2 persistent model: each step creates objects in a TimexUnitOfWork, commits
 * them, and usually reopens a new unit of work to read them back by Oid. Steps depend on each
 * other through static Oid fields. Devices stores the three device Oids, OperatorSettings the
 * operator's, and EmpsForTerminal Ivanov's; EmpsForTerminal, Employee, Worktime, Links and
 * Operations read them, so the call order in Main must stay as it is. Seed inserts the source,
 * event, operation and device type rows first, because later lookups such as TypeInfo, GetTypeByID
 * and OperationTypeXPO.Find read them.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Web.Security;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraEditors.DXErrorProvider;
using TallaRen.GalnoRen.ZalmefenCommon;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.Interfaces;
using TallaRen.Timex2.Shared.XPO;
using TallaRen.Timex2.Shared.XPO.Events;
using TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.Common;
using TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.DostupRazreshen;
using TallaRen.Timex2.Shared.XPO.Events.Info;
using TallaRen.Timex2.Shared.XPO.Events.WorktimeEvents;
using TallaRen.Timex2.Shared.XPO.Operation;
using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.XPO.Source.Devices;
using TallaRen.Timex2.Shared.XPO.Source.Devices.PullZK;
using TallaRen.Timex2.Shared.XPO.Source.Devices.Sagem;
using TallaRen.Timex2.Shared.XPO.Source.Devices.ZKSoftware;
using TallaRen.Timex2.Shared.XPO.Source.LogicalRelations;
using TallaRen.Timex2.Shared.XPO.Source.Operator;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;
using TallaRen.Timex2.Shared.XPO.Source.VhodiVihodi;

namespace Example
{
    // The Timex2 model on the in-memory XPO store, each part in its own unit of work.
    internal static partial class Program
    {
        /// <summary>
        /// Each field stays 0 until its step commits. For a missing key XPO's GetObjectByKey
        /// returns null, so the dependent steps then fail on a null reference, and those failures
        /// are counted.
        /// </summary>
        static int zkOid, pullOid, sagemOid, operatorOid, ivanovOid;

        // The catalogue rows a Timex database holds: source, event, operation and device types.
        static void Seed()
        {
            ResManager.InitManager(); // a Timex program loads its interface texts first
            using (var uow = new TimexUnitOfWork())
            {
                // Adds one row per value of each enum, so a lookup by any value can find its row.
                foreach (SourceTypeXPO.eType t in Enum.GetValues(typeof(SourceTypeXPO.eType)))
                    new SourceTypeXPO(uow) { SourceType = t };
                // Each pair from ListRealtimeEvents gives an event type ID (Item1) and its colour
                // (Item2), stored together as view settings.
                foreach (var e in EventTypeXPO.ListRealtimeEvents)
                    new EventViewSettingsXPO(uow) { EventType = new EventTypeXPO(uow) { ID = e.Item1 }, Color = e.Item2 };
                foreach (OperationStatusXPO.EStatus s in Enum.GetValues(typeof(OperationStatusXPO.EStatus)))
                    new OperationStatusXPO(uow) { Status = s };
                foreach (OperationTypeXPO.ETypes t in Enum.GetValues(typeof(OperationTypeXPO.ETypes)))
                    new OperationTypeXPO(uow) { Type = t };
                // The three device types are given exactly the names that TypeInfo later searches
                // for; the ST-CT880EM row declares 1 access point and 2 registration points, the
                // C3-200 row 2 and 4.
                new DeviceTypeInfo1XPO(uow) { Name = "ST-CT880EM", DeviceType = DeviceTypeInfo1XPO.eNames.ST_CT880EM, SDKType = DeviceTypeInfo1XPO.SDKEType.ZK_TFT,
                    FPunktovDostupa = 1, FTochekRegistracii = 2, PdDopSchitivatelName = true, PdDopSchitivatelWorkMode = true, FSkud = true, FAvailableTA = true };
                new DeviceTypeInfo1XPO(uow) { Name = "C3-200", FPunktovDostupa = 2, FTochekRegistracii = 4, PdDopSchitivatelName = true, FSkud = true, FAvailableTA = true };
                new DeviceTypeInfo1XPO(uow) { Name = "MA500", FAvailableTA = true };
                // One commit saves all catalogue rows together.
                uow.CommitChanges();
            }
        }

        static DeviceTypeInfo1XPO TypeInfo(Session s, string name)
        {
            // A parameterized criterion, so the name is never spliced into the criteria text; XPO
            // returns null when no row matches.
            return s.FindObject<DeviceTypeInfo1XPO>(CriteriaOperator.Parse("Name = ?", name));
        }

        static string Persist()
        {
            int oid;
            using (var uow = new TimexUnitOfWork())
            {
                // The area and its registration point are saved in a single commit.
                var hall = new OblastXPO(uow);
                hall.TochkiRegistracii.Add(new TochkaRegistraciiXPO(uow) { Name = "Hall gate" });
                uow.CommitChanges();
                // The Oid is read after the commit, once the stored key is known.
                oid = hall.Oid;
            }
            string found;
            using (var uow = new TimexUnitOfWork())
            {
                var byKey = uow.GetObjectByKey<OblastXPO>(oid);
                // Looks up the same row by criteria and by key in one unit of work and checks that
                // both give the very same instance; the point names show that the collection loads
                // again in the new session.
                found = $"same by criteria and key {ReferenceEquals(uow.FindObject<OblastXPO>(CriteriaOperator.Parse("Oid = ?", oid)), byKey)}, points [{string.Join(",", byKey.TochkiRegistracii.Select(t => t.Name))}]";
                // Deletes the area and commits, so the third unit of work can report whether a
                // lookup by Oid still finds it.
                byKey.Delete();
                uow.CommitChanges();
            }
            using (var uow = new TimexUnitOfWork())
                return $"OblastXPO Oid {oid}; {found}; found after delete {uow.FindObject<OblastXPO>(CriteriaOperator.Parse("Oid = ?", oid)) != null}";
        }

        static string Events()
        {
            // The time has milliseconds, so the HH:mm:ss.fff format below shows whether they
            // survive.
            var at = new DateTime(2024, 5, 1, 9, 0, 0, 123);
            int gateOid;
            string first;
            using (var uow = new TimexUnitOfWork())
            {
                // In each unit of work the local zone row is reused if it is already pending or
                // stored, otherwise it is created.
                var tz = TimeZoneXPO.GetLocal(uow);
                var gate = new TochkaRegistraciiXPO(uow) { Name = "Gate" };
                // SetTZAndTimeInTZ returns the event, so the access event can be kept for the
                // printout after the commit.
                var ev = new DostupRazreshenEvent1XPO(uow) { Source = gate, CardNum = 555, IsRealtime = true }.SetTZAndTimeInTZ(tz, at);
                // The door events come 2 s and 9 s after the access event at the same gate; only
                // the closing event lacks IsRealtime.
                new DoorOpenedEvent1XPO(uow) { Source = gate, IsRealtime = true }.SetTZAndTimeInTZ(tz, at.AddSeconds(2));
                new DoorClosedEvent1XPO(uow) { Source = gate }.SetTZAndTimeInTZ(tz, at.AddSeconds(9));
                uow.CommitChanges();
                gateOid = gate.Oid;
                first = $"{ev.EvType.ID} \"{ev.TypeDescription}\" at {ev.TimeSource:HH:mm:ss.fff} ({ev.TimeUTC2LocalWithTimeZoneOffset}), DetailV {ev.DetailV ?? "null"}, UniqueKey {ev.UniqueKey.Split('.').Last()}";
            }
            string dup;
            using (var uow = new TimexUnitOfWork())
            {
                // The same type, source and time as the DoorOpened event above, created in a new
                // unit of work; a ConstraintViolationException on commit is reported as refused
                // instead of failing the step.
                new DoorOpenedEvent1XPO(uow) { Source = uow.GetObjectByKey<SourceXPO>(gateOid) }.SetTZAndTimeInTZ(TimeZoneXPO.GetLocal(uow), at.AddSeconds(2));
                try { uow.CommitChanges(); dup = "accepted"; }
                catch (ConstraintViolationException) { dup = "refused by unique index"; }
            }
            using (var uow = new TimexUnitOfWork())
                return $"{first}; same DoorOpened again {dup}; RealtimeEventCollection [{string.Join(",", new RealtimeEventCollection { Session = uow }.Select(e => e.TypeV))}]";
        }

        static string EventTypes()
        {
            using (var uow = new TimexUnitOfWork())
            {
                // Looked up by text ID among the types seeded from ListRealtimeEvents.
                var type = EventTypeXPO.GetTypeByID(uow, "DoorOpenedTooLong");
                var filters = EventFilterXPO.CreateEventFilterCollection(uow);
                // Checks both the filter collection built for this session and the colour stored
                // in the view settings for this type.
                return $"GetTypeByID {type.ID} (Oid {type.Oid}); CreateEventFilterCollection {filters.Count} filters, all shown {filters.All(f => f.Show)}; GetByType colour {EventViewSettingsXPO.GetByType(uow, type).Color}";
            }
        }

        static string OperatorSettings()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var op = new TimexOperator2XPO(uow) { Name = "admin" };
                // The settings object belongs to the operator; the operator's Oid is kept for
                // Operations.
                new TimexOperatorSettingsXPO(uow) { TimexOperator2 = op };
                uow.CommitChanges();
                operatorOid = op.Oid;
            }
            using (var uow = new TimexUnitOfWork())
            {
                var op = uow.GetObjectByKey<TimexOperator2XPO>(operatorOid);
                // Reads the first filter of the operator's settings, found again in a new unit of
                // work.
                var defaults = TimexOperatorSettingsXPO.ByOperator(uow, op).Filters.First();
                var category = TimexOperatorSettingsXPO.ByOperatorAndCategoryName(uow, op, "ListEvents");
                // Seed creates no filter named Night, so whatever this call returns supplies the
                // category and event filters printed below.
                var night = TimexOperatorSettingsXPO.ByOperatorAndFilterName(uow, op, "Night");
                night.DateFrom = new DateTime(2024, 5, 1);
                // TimeFrom holds 22:30 on a different date than DateFrom; the printed
                // SavedDateTimeFrom shows how the two are combined after the commit.
                night.TimeFrom = new DateTime(2000, 1, 1, 22, 30, 0);
                uow.CommitChanges();
                return $"default filter {defaults.Name} ({defaults.EventFilters.Count} event filters), category {category.Name} Oid {category.Oid}; new filter {night.Name}: category {night.Category.Name}, {night.EventFilters.Count} event filters, SavedDateTimeFrom {night.SavedDateTimeFrom:yyyy-MM-dd HH:mm}";
            }
        }

        static string Devices()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var tz = TimeZoneXPO.GetLocal(uow);
                // Each device gets the type row Seed saved under that name, plus the local zone.
                var zk = new ZKDevice1XPO(uow) { Name = "Gate", TypeInfo = TypeInfo(uow, "ST-CT880EM"), TimeZone = tz };
                var pull = new PullZKDevice1XPO(uow) { Name = "C3", TypeInfo = TypeInfo(uow, "C3-200"), TimeZone = tz };
                var sagem = new SagemDevice1XPO(uow) { Name = "Sagem", TypeInfo = TypeInfo(uow, "MA500"), TimeZone = tz };
                // Init runs before the device collections are read: the next lines and later steps
                // take access and registration points from them.
                zk.Init(); pull.Init(); sagem.Init();
                // The Sagem registration point is added by hand and is later placed in an entry
                // area.
                sagem.SagemTochkiRegistracii.Add(new SagemTochkaRegistraciiXPO(uow) { Name = "Sagem F1" });
                // One access event at the ZK device's first access point gives GetLastRecordTime a
                // record to report.
                new DostupRazreshenEvent1XPO(uow) { Source = zk.PunktiDostupa.First(), CardNum = 1 }.SetTZAndTimeInTZ(tz, new DateTime(2024, 6, 1, 18, 5, 0));
                uow.CommitChanges();
                // The Oids are read after the commit and used by every later device step.
                zkOid = zk.Oid; pullOid = pull.Oid; sagemOid = sagem.Oid;
            }
            using (var uow = new TimexUnitOfWork())
            {
                var zk = uow.GetObjectByKey<ZKDevice1XPO>(zkOid);
                var pull = uow.GetObjectByKey<PullZKDevice1XPO>(pullOid);
                var sagem = uow.GetObjectByKey<SagemDevice1XPO>(sagemOid);
                return $"ZK sources [{string.Join(",", zk.Sources().Select(s => s.Name))}], realtime {zk.CanUseInRealtime}, MaxFioLength {zk.MaxFioLength}, "
                    + $"defaults {zk.GetDefaultRejimRaboti()}/{zk.GetDefaultNapravlenie()}/{zk.GetDefaultRejimIdentifikacii()}, {zk.Info.Split('\n')[1].Trim()}, "
                    + $"LastOperation {zk.LastOperation?.ToString() ?? "none"}, GetLastRecordTime {zk.GetLastRecordTime():yyyy-MM-dd HH:mm}, status colour {zk.Status.StatusColor.Name}; "
                    + $"PullZK {pull.Sources().Count} sources, door 2 reader {pull.GetDoorByNumber(2, 1).Name}, point (1,1) {pull.GetTochkaByNumber(1, 1).Name}; Sagem sources [{string.Join(",", sagem.Sources().Select(s => s.Name))}]";
            }
        }

        static string EmpsForTerminal()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var office = new OblastXPO(uow);
                // The office gets the first ZK and the Sagem registration points but none of the
                // PullZK device.
                office.TochkiRegistracii.Add(uow.GetObjectByKey<ZKDevice1XPO>(zkOid).ZKTochkiRegistracii.First());
                office.TochkiRegistracii.Add(uow.GetObjectByKey<SagemDevice1XPO>(sagemOid).SagemTochkiRegistracii.First());
                var area = new RabochayaOblastXPO(uow) { Name = "Office area" };
                area.OblastiVxoda.Add(office);
                // Ivanov is the only employee with a card, a work area, a past hire date and no
                // dismissal; his Oid is kept for Employee and Worktime.
                var ivanov = new EmployerXPO(uow) { LastName = "Ivanov", Name = "Ivan", MidName = "Ivanovich", CardNumber = 1001, OblastDostupa = area, PrinyatNaRabotu = DateTime.Today.AddYears(-1) };
                // Each of the other three differs from Ivanov in one respect, so the lists printed
                // below show which of these GetEmpsForTerminal filters out.
                new EmployerXPO(uow) { LastName = "Petrov", CardNumber = 1002, OblastDostupa = area, Uvolen = DateTime.Today.AddDays(-1) }; // dismissed
                new EmployerXPO(uow) { LastName = "Sidorov", OblastDostupa = area }; // no card
                new EmployerXPO(uow) { LastName = "Orlov", CardNumber = 1003 }; // no work area
                uow.CommitChanges();
                ivanovOid = ivanov.Oid;
            }
            using (var uow = new TimexUnitOfWork())
                return string.Join("; ", new Device1XPO[] { uow.GetObjectByKey<ZKDevice1XPO>(zkOid), uow.GetObjectByKey<PullZKDevice1XPO>(pullOid), uow.GetObjectByKey<SagemDevice1XPO>(sagemOid) }
                    .Select(d => $"{d.Name} [{string.Join(",", d.GetEmpsForTerminal().Select(e => e.LastName))}]"));
        }

        static string Employee()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var e = uow.GetObjectByKey<EmployerXPO>(ivanovOid);
                // Novikov is never committed, so he disappears with the unit of work; his values
                // show what a new employee starts with.
                var fresh = new EmployerXPO(uow) { LastName = "Novikov" };
                return $"{e.FIO} / {e.FamiliyaPlusIniciali}: Pin {e.Pin}, Sagem ID {e.SagemProps.ID}, {e.FingerPrints.Count} fingerprints, TimeForUpdate stamped {e.TimeForUpdate > DateTime.MinValue}, "
                    + $"not hired 2 years ago {e.EweNePrinyat(DateTime.Today.AddYears(-2))}, dismissed {e.UjeUvolen(DateTime.Today)}, schedule {e.GetGrafik(DateTime.Today)?.ToString() ?? "none"}, "
                    + $"absence {e.GetOtsutstvieByData(DateTime.Today)?.ToString() ?? "none"}; new employee: Pin {fresh.Pin}, Sagem ID {fresh.SagemProps.ID}, {fresh.FingerPrints.Count} fingerprints; {EmployerXPO.GetNonImagePropsDisplayNames().Count} display names";
            }
        }

        static string Worktime()
        {
            using (var uow = new TimexUnitOfWork())
            {
                // Both of the ZK device's registration points are used, so there must be at least
                // two.
                var points = uow.GetObjectByKey<ZKDevice1XPO>(zkOid).ZKTochkiRegistracii;
                var e = uow.GetObjectByKey<EmployerXPO>(ivanovOid);
                // Only this call passes the last argument as true; the second call leaves it out,
                // and its result may be null, which prints as no event.
                var ev = WorktimeEvent1XPO.CreateByTochkaRegistraccii(uow, points.First(), e, new DateTime(2024, 6, 3, 8, 55, 0), TimeZoneXPO.GetLocal(uow), true);
                var none = WorktimeEvent1XPO.CreateByTochkaRegistraccii(uow, points.ElementAt(1), e, new DateTime(2024, 6, 3, 8, 56, 0), TimeZoneXPO.GetLocal(uow));
                uow.CommitChanges();
                // The event type of the second point is printed next to its result to show why it
                // did or did not give an event; the Keri ID uses Ivanov's card 1001.
                return $"{points.First().Name}: {ev.EventType} \"{ev.DetailV}\"; {points.ElementAt(1).Name}: {e.GetWorktimeEventType(points.ElementAt(1))} -> {none?.ToString() ?? "no event"}; Keri ID {KeriWorktimeEvent1XPO.GetUniqueID(1001, points.First(), ev.TimeUTC)}";
            }
        }

        static string Links()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var pull = uow.GetObjectByKey<PullZKDevice1XPO>(pullOid);
                // The input belongs to the same PullZK device, and the output is its second access
                // point, so the device needs at least two.
                var link = new LogicalLinkXPO(uow) { Device = pull, Input = new VhodXPO(uow) { Device = pull, Index = 1, Name = "C3 input 1" }, Output = pull.PunktiDostupa.ElementAt(1),
                    InEventType = EventTypeXPO.GetTypeByID(uow, "SrabativanieVhodaEvent"), Action = LogicalLinkXPO.ActionType.Pulse, OutTime = 5 };
                // Committed first so the link has its stored Oid, which GetLogicalLinkById
                // receives as a uint.
                uow.CommitChanges();
                var info = new ErrorInfo();
                // A new link with no input is only checked for errors and never committed; the
                // ErrorInfo records the type and text.
                new LogicalLinkXPO(uow).GetPropertyError("Input", info);
                // Tabs in the ToPullZk text become spaces so the result stays on one printed line.
                return $"ToPullZk \"{link.ToPullZk().TrimEnd().Replace('\t', ' ')}\"; GetLogicalLinkById finds it {pull.GetLogicalLinkById((uint)link.Oid) == link}; link without input: {info.ErrorType} \"{info.ErrorText}\"";
            }
        }

        static string Operations()
        {
            string steps;
            using (var uow = new TimexUnitOfWork())
            {
                // An ApplySettings operation for the ZK device by the operator saved in
                // OperatorSettings.
                var op = new OperationXPO(uow) { OperationType = OperationTypeXPO.Find(uow, OperationTypeXPO.ETypes.ApplySettings),
                    Device = uow.GetObjectByKey<ZKDevice1XPO>(zkOid), TimexOperator2 = uow.GetObjectByKey<TimexOperator2XPO>(operatorOid) };
                uow.CommitChanges();
                // ChangingTime is read after the first commit so it can be compared after the
                // status changes.
                var created = op.ChangingTime;
                steps = op.Status.Status.ToString();
                // The 20 ms pause gives the later ChangingTime room to differ from the first
                // reading.
                System.Threading.Thread.Sleep(20);
                op.SetStatus(OperationStatusXPO.EStatus.Completed);
                // The completion event is tied to the operation and given the local wall-clock
                // time now.
                var done = new OperationCompletedEventXPO(uow) { Operation = op }.SetTZAndTimeInTZ(TimeZoneXPO.GetLocal(uow), DateTime.Now);
                uow.CommitChanges();
                steps += $" -> {op.Status.Status} (Oid {op.Oid}), ChangingTime moved {op.ChangingTime > created}; completed event \"{done.DetailV}\"";
            }
            // The OpenDoor value is used only to print its extension-method answers.
            var t = OperationTypeXPO.ETypes.OpenDoor;
            // Read in a new unit of work; if the device has no LastOperation, .Oid throws and the
            // step fails.
            using (var uow = new TimexUnitOfWork())
                return $"{steps}; device LastOperation Oid {uow.GetObjectByKey<ZKDevice1XPO>(zkOid).LastOperation.Oid}; OpenDoor priority {t.Priority()}, substitute {t.IsSubstitute()}, "
                    + $"internal {t.IsInternal()}, dedup {t.RemoveIfDuplicated()}; IncrementUploadData internal {OperationTypeXPO.ETypes.IncrementUploadData.IsInternal()}";
        }

        static string Workstations()
        {
            int oid;
            using (var uow = new TimexUnitOfWork())
                oid = RabochayaStanciyaXPO.GetOrCreateRabStanciya(uow).Oid;
            using (var uow = new TimexUnitOfWork())
            {
                // Called a second time in a new unit of work; found again compares its Oid with
                // the first call's.
                var ws = RabochayaStanciyaXPO.GetOrCreateRabStanciya(uow);
                // This time is the server's UTC now, well inside the one-minute limit of
                // SharedStatic.IsOnline.
                var online = new ServiceXPO(uow) { Name = "Timex service", RabochayaStanciya = ws, LastOnlineTimeServerUTC = MsSqlWithTimeStampProvider.GetServerUTCNow() };
                // One hour back is far past that limit, so a small difference between this
                // machine's clock and the server's cannot change the outcome.
                var stale = new ServiceXPO(uow) { Name = "Old service", RabochayaStanciya = ws, LastOnlineTimeServerUTC = DateTime.UtcNow.AddHours(-1) };
                uow.CommitChanges();
                return $"workstation {ws.ComputerName} Oid {oid}, found again {ws.Oid == oid}; service of {online}: online colour {online.StatusColor.Name}, stale colour {stale.StatusColor.Name}";
            }
        }

        static string Layouts()
        {
            using (var uow = new TimexUnitOfWork())
            {
                // Stores three bytes under the name Timesheet, and FindByNameOrCreate reads them
                // back in the next unit of work.
                ReportLayoutXPO.UpdateLayoutByNameOrCreate(uow, "Timesheet", new byte[] { 7, 7, 7 });
                // Settings are added only when none exist, so a second run does not add a second
                // row.
                if (GeneralSettingsXPO.Find(uow) == null)
                    new GeneralSettingsXPO(uow) { OperationsVisibleSpanOfDays = 14 };
                uow.CommitChanges();
            }
            using (var uow = new TimexUnitOfWork())
            {
                var layout = ReportLayoutXPO.FindByNameOrCreate(uow, "Timesheet");
                // Not committed, since the rounding object is only used for the two calls below.
                var round = new OkruglenieXPO(uow) { Name = "15 min", RoundTo = 15 };
                // Minutes 08:07 and 08:09 lie on either side of the start minute 8, so the two
                // results show how that argument affects rounding to 15.
                return $"layout {layout.Name} Oid {layout.Oid}, {layout.Layout.Length} bytes; round to 15 from minute 8: 08:07 -> {round.GetRoundedTime(new TimeSpan(8, 7, 0), 8)}, 08:09 -> {round.GetRoundedTime(new TimeSpan(8, 9, 0), 8)}; "
                    + $"GeneralSettings span {GeneralSettingsXPO.Find(uow).OperationsVisibleSpanOfDays} days; GetEType(\"10\") {ETypeExt.GetEType("10")}, ZK9 -> \"{FingerPrintXPO.EType.ZK9.ToFPEngineVersion()}\"";
            }
        }

        static string Texts()
        {
            // Called again even though Seed already ran it, so this step does not depend on Seed.
            ResManager.InitManager();
            // The previous language code is only printed, not written back; Main removes the key
            // at the end only if it did not exist beforehand.
            int lang = ResManager.LoadLangCodeFromRegistry();
            ResManager.SaveLangCodeToRegistry(1033);
            // Reads the display name attribute on EmployerV by reflection, the way a grid or
            // editor would.
            var display = typeof(Event1XPO).GetProperty("EmployerV").GetCustomAttribute<System.ComponentModel.DXDisplayNameAttribute>();
            return $"{ResManager.Active.BaseName}: DopolnitelniySchitivatel \"{ResManager.DopolnitelniySchitivatel}\", missing About -> \"{ResManager.About}\"; "
                + $"language {lang}, after saving 1033 {ResManager.LoadLangCodeFromRegistry()}; EmployerV display name \"{display.DisplayName}\"";
        }

        static string Membership()
        {
            // The provider reads the connection from the secure registry key that the Timex setup writes.
            new ConnectionProperties("timexsrv", "sa", "secret", true, "Timex2").SaveToSecureRegistry(@"Software\TallaRen\Timex");
            var provider = new TimexMembershipProvider();
            // The connectionStringName value is passed as in a config file; the field read below
            // shows what the provider actually holds.
            provider.Initialize("TimexMembership", new NameValueCollection { { "connectionStringName", "LocalSqlServer" } });
            // Reads the private connectionString field of SqlMembershipProvider by reflection; if
            // that field is missing, GetField returns null, the call throws, and the step counts
            // as failed.
            var cs = (ConnectionStringSettings)typeof(SqlMembershipProvider).GetField("connectionString", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(provider);
            // The password is masked before the connection string is printed.
            return $"{provider.Name} points at \"{cs.ConnectionString.Replace("secret", "********")}\" ({cs.ProviderName}); no SQL Server runs here";
        }

        /// <summary>
        /// A bare subclass gives the test a page instance on which to call ValidateData.
        /// </summary>
        sealed class Page : WizardPageControl { }

        static string UiHelpers()
        {
            var tip = TallaRen.Timex2.Shared.CommonClasses.ToolTip.CreateToolTip("Title", "Content", "Footer");
            bool? allowed = null;
            // The callback records the value passed to it; if ValidateData never calls it, allowed
            // stays null and prints as empty.
            new Page { ValidateFunction = ok => allowed = ok }.ValidateData();
            using (var uow = new TimexUnitOfWork())
            {
                // Each collection gets the session first, then Reload fills it from the store.
                var categories = new CategoriesXpoCollection { Session = uow };
                categories.Reload();
                var areas = new OblastiXpoCollection { Session = uow };
                areas.Reload();
                return $"tool tip [{string.Join("|", tip.Items.Select(i => i.Text + "@" + i.LeftIndent))}]; ValidateData AllowNext {allowed}; "
                    + $"reloaded {categories.Count} categories, {areas.Count} areas; ColorValueConverter is internal (the event view colour goes through it)";
            }
        }
    }
}
