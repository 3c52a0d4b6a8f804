/*
 * Tests for the device XPO classes of the Timex library, run against the in-memory XPO store that
 * the whole test process shares. They cover ZK, PullZK and Sagem terminals: building a device with
 * Init, service and UI stamps, last record time and last operation, stale copies of deleted
 * devices, status colours, look-ups, which employees a terminal receives, and the text lines for
 * logical links. Most tests build objects and commit them in one TimexUnitOfWork, keep the Oid,
 * and check the result in a fresh unit of work, so the asserts see stored data. Employee and input
 * names get a GUID so that rows left by other tests cannot match them.
 */
using System;
using System.Drawing;
using System.Linq;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.XPO;
using TallaRen.Timex2.Shared.XPO.Events;
using TallaRen.Timex2.Shared.XPO.Events.AccessControlEvents.DostupRazreshen;
using TallaRen.Timex2.Shared.XPO.Operation;
using TallaRen.Timex2.Shared.XPO.Source.Devices;
using TallaRen.Timex2.Shared.XPO.Source.Devices.PullZK;
using TallaRen.Timex2.Shared.XPO.Source.Devices.Sagem;
using TallaRen.Timex2.Shared.XPO.Source.Devices.ZKSoftware;
using TallaRen.Timex2.Shared.XPO.Source.LogicalRelations;
using TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;
using TallaRen.Timex2.Shared.XPO.Source.VhodiVihodi;
using DevExpress.XtraEditors.DXErrorProvider;
using Xunit;

namespace Tests.Timex
{
    public class DeviceTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so TimexData.EnsureRows runs before every
        /// one. The helpers below get their device types through TimexData.
        /// </summary>
        public DeviceTests() { TimexData.EnsureRows(); }

        /// <summary>
        /// Name, type and time zone are set in the initializer before Init runs. The first test
        /// then finds door points named after Name, such as "ZK1 1".
        /// </summary>
        static ZKDevice1XPO NewZk(Session uow, string name)
        {
            var dev = new ZKDevice1XPO(uow) { Name = name, TypeInfo = TimexData.DeviceType(uow, TimexData.ZkTypeName), TimeZone = TimeZoneXPO.GetLocal(uow) };
            dev.Init();
            return dev;
        }

        /// <summary>
        /// The PullZK form of NewZk. The look-up test shows that such a device has at least four
        /// registration points, "P F1" to "P F4", and a door 2.
        /// </summary>
        static PullZKDevice1XPO NewPullZk(Session uow, string name)
        {
            var dev = new PullZKDevice1XPO(uow) { Name = name, TypeInfo = TimexData.DeviceType(uow, TimexData.PullZkTypeName), TimeZone = TimeZoneXPO.GetLocal(uow) };
            dev.Init();
            return dev;
        }

        // A ZK terminal built by Init and read back with its sources and defaults.
        [Fact]
        public void ZkDeviceInitCreatesItsPointsAndReaders()
        {
            int oid;
            DateTime constructed;
            using (var uow = new TimexUnitOfWork())
            {
                var dev = NewZk(uow, "ZK1");
                // Read right after construction. The 20 ms sleep makes sure that a stamp set
                // later, by the commit or by the reload, differs from this one, which the last
                // assert checks.
                constructed = dev.TimeForUIPropertiesUpdate;
                System.Threading.Thread.Sleep(20);
                uow.CommitChanges();
                oid = dev.Oid;
            }
            // A fresh unit of work reads the device back from the shared store, so the checks
            // apply to what was committed and not to the objects built above.
            using (var uow = new TimexUnitOfWork())
            {
                var dev = uow.GetObjectByKey<ZKDevice1XPO>(oid);
                var doors = dev.PunktiDostupa.OrderBy(p => p.Door).ToList();
                Assert.Equal(new[] { "ZK1 1", "ZK1 2" }, doors.Select(p => p.Name));
                Assert.Equal("ZK1 1 Дополнительный считыватель", doors[0].DopSchitivatel1.Name);
                // Every door's extra reader starts in mode NoAndSave.
                Assert.All(doors, p => Assert.Equal(ZKLPP.NoAndSave, p.DopSchitivatel1.RejimRaboti));
                Assert.Equal(new[] { "ZK1 F1", "ZK1 F2" }, dev.ZKTochkiRegistracii.OrderBy(t => t.InOutCode).Select(t => t.Name));
                // Six is the sum of the doors, extra readers and registration points checked above
                // (2 + 2 + 2).
                Assert.Equal(6, dev.Sources().Count);
                Assert.True(dev.CanUseInRealtime);
                // A ZK type gives names 14 characters. The look-up test gives 8 for the PullZK
                // type and int.MaxValue for a type that names no model.
                Assert.Equal(14, dev.MaxFioLength);
                Assert.Equal(ERejimIdentifikacii.FPOrRF, dev.GetDefaultRejimIdentifikacii());
                Assert.Contains("Имя: ZK1", dev.Info);
                // Nothing has run on or been recorded by the new device, so it has no last
                // operation and its last record time is DateTime.MinValue.
                Assert.Null(dev.LastOperation);
                Assert.Equal(DateTime.MinValue, dev.GetLastRecordTime());
                Assert.True(dev.TimeForUIPropertiesUpdate > constructed);
            }
        }

        // Editing an input (even one loaded before its device) or deleting it stamps the device
        // for its service; other edits of an input do not.
        [Fact]
        public void InputChangesStampTheDeviceForItsService()
        {
            // The GUID makes the name unique, so FindObject below finds only this test's input in
            // the shared store.
            var name = "In" + Guid.NewGuid().ToString("N");
            int oid;
            using (var uow = new TimexUnitOfWork())
            {
                var dev = NewPullZk(uow, "P2");
                dev.Vhodi.Add(new VhodXPO(uow) { Name = name, Index = 1 });
                uow.CommitChanges();
                oid = dev.Oid;
            }
            // Each call opens its own unit of work, so it reads the stamp as committed and not as
            // held by the session that edits the input.
            Func<DateTime> stamp = () => new TimexUnitOfWork().GetObjectByKey<PullZKDevice1XPO>(oid).TimeForServiceUpdate;
            var before = stamp();
            using (var uow = new TimexUnitOfWork())
            {
                var input = uow.FindObject<VhodXPO>(new DevExpress.Data.Filtering.BinaryOperator("Name", name));
                // The input was loaded first. Checking membership then loads its device, which is
                // the order the heading describes.
                Assert.Contains(input, uow.GetObjectByKey<PullZKDevice1XPO>(oid).Vhodi);
                // Comment is not watched, so after this commit the stamp still equals before.
                input.Comment = "not watched";
                uow.CommitChanges();
                Assert.Equal(before, stamp());
                // The sleep makes the stamp from the next commit strictly later than before.
                System.Threading.Thread.Sleep(20);
                // The contact type is watched, so after this commit TimeForServiceUpdate is later
                // than before.
                input.TipVhoda = VhodXPO.EnterType.NormallyClosed;
                uow.CommitChanges();
            }
            var edited = stamp();
            Assert.True(edited > before);
            System.Threading.Thread.Sleep(20);
            using (var uow = new TimexUnitOfWork())
            {
                var dev = uow.GetObjectByKey<PullZKDevice1XPO>(oid);
                // Vhodi is empty at once, before the commit. The commit then moves the stamp past
                // the one from the edit.
                dev.Vhodi.Single().Delete();
                Assert.Empty(dev.Vhodi);
                uow.CommitChanges();
            }
            Assert.True(stamp() > edited);
        }

        // The newest valid event of the device's sources and its latest operation.
        [Fact]
        public void LastRecordTimeAndLastOperationComeFromTheNewestRows()
        {
            int oid;
            using (var uow = new TimexUnitOfWork())
            {
                var dev = NewZk(uow, "ZK2");
                var door = dev.PunktiDostupa.First();
                var tz = TimeZoneXPO.GetLocal(uow);
                new DostupRazreshenEvent1XPO(uow) { Source = door }.SetTZAndTimeInTZ(tz, new DateTime(2021, 5, 1, 8, 0, 0));
                new DostupRazreshenEvent1XPO(uow) { Source = dev.ZKTochkiRegistracii.First() }.SetTZAndTimeInTZ(tz, new DateTime(2021, 5, 1, 9, 0, 0));
                // This is the newest event, but IsTimeValid is false, so GetLastRecordTime must
                // skip it.
                new DostupRazreshenEvent1XPO(uow) { Source = door, IsTimeValid = false }.SetTZAndTimeInTZ(tz, new DateTime(2021, 5, 2, 9, 0, 0));
                new OperationXPO(uow) { Device = dev, OperationType = OperationTypeXPO.Find(uow, OperationTypeXPO.ETypes.GetData) };
                uow.CommitChanges();
                // The sleep and the second commit put Restart after GetData, so LastOperation must
                // be Restart.
                System.Threading.Thread.Sleep(20);
                new OperationXPO(uow) { Device = dev, OperationType = OperationTypeXPO.Find(uow, OperationTypeXPO.ETypes.Restart) };
                uow.CommitChanges();
                oid = dev.Oid;
            }
            using (var uow = new TimexUnitOfWork())
            {
                var dev = uow.GetObjectByKey<ZKDevice1XPO>(oid);
                // Of 08:00 on 1 May (door), 09:00 on 1 May (registration point) and 09:00 on 2 May
                // (invalid), the third is skipped and 09:00 on 1 May wins. So events from
                // registration points count as well as door events.
                Assert.Equal(new DateTime(2021, 5, 1, 9, 0, 0), dev.GetLastRecordTime());
                Assert.Equal(OperationTypeXPO.ETypes.Restart, dev.LastOperation.OperationType.Type);
            }
        }

        // A copy of a device deleted elsewhere is deleted on save instead of coming back.
        [Fact]
        public void SavingAStaleCopyOfADeletedDeviceDeletesIt()
        {
            int oid;
            using (var uow = new TimexUnitOfWork())
            {
                var dev = NewZk(uow, "ZK3");
                uow.CommitChanges();
                oid = dev.Oid;
            }
            // This second unit of work stays open and keeps its copy of the device while another
            // unit of work deletes the device.
            var stale = new TimexUnitOfWork();
            var copy = stale.GetObjectByKey<ZKDevice1XPO>(oid);
            using (var uow = new TimexUnitOfWork())
            {
                uow.GetObjectByKey<ZKDevice1XPO>(oid).Delete();
                uow.CommitChanges();
            }
            copy.Comment = "edited";
            // Committing the edited stale copy does not bring the row back: the copy ends deleted,
            // and so does a fresh read.
            stale.CommitChanges();
            Assert.True(copy.IsDeleted);
            Assert.True(new TimexUnitOfWork().GetObjectByKey<ZKDevice1XPO>(oid).IsDeleted);
        }

        // Status colour: green/red only with a live service and a realtime-capable device.
        [Fact]
        public void DeviceStatusColourNeedsAnOnlineServiceAndARealtimeDevice()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var dev = NewZk(uow, "ZK4");
                // The service was last online just now, by server UTC time.
                dev.Service = new ServiceXPO(uow) { LastOnlineTimeServerUTC = MsSqlWithTimeStampProvider.GetServerUTCNow() };
                // The status is not yet set, so the colour is grey even though the service is
                // live.
                Assert.Equal(Color.LightGray, dev.Status.StatusColor);
                dev.Status.Status = DeviceStatusXPO.EStatus.Online;
                Assert.Equal(Color.LightGreen, dev.Status.StatusColor);
                dev.Status.Status = DeviceStatusXPO.EStatus.Offline;
                // Offline with a live service gives this red, (255, 102, 102).
                Assert.Equal(Color.FromArgb(255, 102, 102), dev.Status.StatusColor);
                // Five minutes since the service was last online no longer counts as live, so the
                // colour is grey even though the status is Offline.
                dev.Service.LastOnlineTimeServerUTC = MsSqlWithTimeStampProvider.GetServerUTCNow().AddMinutes(-5);
                Assert.Equal(Color.LightGray, dev.Status.StatusColor);
                dev.Service.LastOnlineTimeServerUTC = MsSqlWithTimeStampProvider.GetServerUTCNow();
                // The service is live again, but an Offline connection type turns off realtime use
                // (see the look-up test), and the colour is grey again.
                dev.ActiveConnectionType = DeviceConnectionType.Offline;
                Assert.Equal(Color.LightGray, dev.Status.StatusColor);
            }
        }

        // PullZK look-ups by door, direction, input and link; realtime rules of ZK models.
        [Fact]
        public void PullZkLookUpsAndRealtimeRules()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var dev = NewPullZk(uow, "P");
                var vhod = new VhodXPO(uow) { Index = 3 };
                dev.Vhodi.Add(vhod);
                var link = new LogicalLinkXPO(uow);
                dev.LogicalLinks.Add(link);
                uow.CommitChanges();
                // Point names follow (door − 1) × 2 + direction + 1: door 1, direction 0 gives F1,
                // and door 2, direction 1 gives (2 − 1) × 2 + 1 + 1 = F4.
                Assert.Equal("P F1", dev.GetTochkaByNumber(1, 0).Name);
                Assert.Equal("P F4", dev.GetTochkaByNumber(2, 1).Name);
                var door2 = dev.GetDoorByNumber(2, 0);
                Assert.Equal("P 2", door2.Name);
                // Direction 1 on a door returns that door's extra reader, the same object as
                // DopSchitivatel1.
                Assert.Same(((PunktDostupa2XPO)door2).DopSchitivatel1, dev.GetDoorByNumber(2, 1));
                Assert.Same(vhod, dev.GetVxodByNumber(3));
                // The commit above gives the link a stored Oid. An uncommitted link prints
                // Index=-1, as in the access-point link test.
                Assert.Same(link, dev.GetLogicalLinkById((uint)link.Oid));

                // The ZK device class with the PullZK type: realtime is off and names are cut to 8
                // characters.
                var zk = new ZKDevice1XPO(uow) { TypeInfo = TimexData.DeviceType(uow, TimexData.PullZkTypeName) };
                Assert.False(zk.CanUseInRealtime);
                Assert.Equal(8, zk.MaxFioLength);
                // A type whose name names no model allows realtime and lifts the name limit to
                // int.MaxValue.
                zk.TypeInfo = new DeviceTypeInfo1XPO(uow) { Name = "names no model" };
                Assert.True(zk.CanUseInRealtime);
                Assert.Equal(int.MaxValue, zk.MaxFioLength);
                zk.TypeInfo = TimexData.DeviceType(uow, TimexData.ZkTypeName);
                Assert.True(zk.CanUseInRealtime);
                // Even with the ZK type, an Offline connection type turns realtime off.
                zk.ActiveConnectionType = DeviceConnectionType.Offline;
                Assert.False(zk.CanUseInRealtime);
            }
        }

        /// <summary>
        /// Last names carry the test's GUID prefix so that EmpsOnTerminal can pick out this test's
        /// employees. The card defaults to 1, so an employee has a credential unless 0 is passed.
        /// </summary>
        static EmployerXPO Emp(Session uow, string prefix, string name, UrovenDostupaXPO level, uint card = 1)
        {
            return new EmployerXPO(uow) { LastName = prefix + name, UrovenDostupa = level, CardNumber = card };
        }

        /// <summary>
        /// Loads the committed device as the base Device1XPO, so one helper serves ZK, PullZK and
        /// Sagem. It keeps prefixed names, strips the prefix and sorts them, ready to compare with
        /// a fixed array.
        /// </summary>
        static string[] EmpsOnTerminal(int devOid, string prefix)
        {
            using (var uow = new TimexUnitOfWork())
                return uow.GetObjectByKey<Device1XPO>(devOid).GetEmpsForTerminal()
                    .Select(e => e.LastName).Where(n => n.StartsWith(prefix)).Select(n => n.Substring(prefix.Length)).OrderBy(n => n).ToArray();
        }

        // Employees by access level on the device's doors or by work area on its points.
        [Fact]
        public void TerminalGetsEmployeesByLevelOrWorkArea()
        {
            var p = Guid.NewGuid().ToString("N");
            int oid;
            using (var uow = new TimexUnitOfWork())
            {
                var dev = NewZk(uow, "ZK5");
                var level = new UrovenDostupaXPO(uow);
                // This level gives access through the device's first door.
                level.Podurovni.Add(new PodurovenDostupaXPO(uow) { PunktDostupa2 = dev.PunktiDostupa.First() });
                var oblast = new OblastXPO(uow);
                oblast.TochkiRegistracii.Add(dev.ZKTochkiRegistracii.First());
                var area = new RabochayaOblastXPO(uow);
                // The device's first registration point belongs to an area, and that area is an
                // entry area of the work area.
                area.OblastiVxoda.Add(oblast);
                Emp(uow, p, "level", level);
                Emp(uow, p, "area", null).OblastDostupa = area;
                // otherLevel shares the work area but has a level that reaches none of the
                // device's doors. Its absence from the result shows the work area does not bring
                // it back.
                Emp(uow, p, "otherLevel", new UrovenDostupaXPO(uow)).OblastDostupa = area;
                uow.CommitChanges();
                oid = dev.Oid;
            }
            Assert.Equal(new[] { "area", "level" }, EmpsOnTerminal(oid, p));
        }

        // Hire day counts, dismissal day does not; a ZK terminal needs card, code or print.
        [Fact]
        public void TerminalLeavesOutThoseNotEmployedOrWithoutCredentials()
        {
            var p = Guid.NewGuid().ToString("N");
            var today = DateTime.Now;
            int oid;
            using (var uow = new TimexUnitOfWork())
            {
                var dev = NewZk(uow, "ZK6");
                var level = new UrovenDostupaXPO(uow);
                level.Podurovni.Add(new PodurovenDostupaXPO(uow) { PunktDostupa2 = dev.PunktiDostupa.First() });
                Emp(uow, p, "dismissed", level).Uvolen = today.AddDays(-1);
                Emp(uow, p, "leaving", level).Uvolen = today.AddDays(1);
                Emp(uow, p, "hired", level).PrinyatNaRabotu = today.AddDays(-1);
                Emp(uow, p, "future", level).PrinyatNaRabotu = today.AddDays(1);
                // A card of 0 and no password: no credential. The code employee next has card 0
                // but a password.
                Emp(uow, p, "nocard", level, 0);
                Emp(uow, p, "code", level, 0).Password = "1";
                uow.CommitChanges();
                oid = dev.Oid;
            }
            // Dismissed yesterday and hired tomorrow both drop out, and so does nocard. Leaving
            // tomorrow, hired yesterday, and code with its password all stay.
            Assert.Equal(new[] { "code", "hired", "leaving" }, EmpsOnTerminal(oid, p));
        }

        // A time-attendance-only Sagem terminal takes employees by control-point group as well as
        // by work area, never by access level; Sagem and PullZK terminals need a card or a code.
        [Fact]
        public void TimeAttendanceSagemAndPullZkTerminalsFilterTheirEmployees()
        {
            var p = Guid.NewGuid().ToString("N");
            int sagemOid, pullOid;
            using (var uow = new TimexUnitOfWork())
            {
                // The device type has FAvailableTA set, which is the time-attendance case.
                var sagem = new SagemDevice1XPO(uow) { Name = "S", TypeInfo = new DeviceTypeInfo1XPO(uow) { FAvailableTA = true }, TimeZone = TimeZoneXPO.GetLocal(uow) };
                var point = new SagemTochkaRegistraciiXPO(uow);
                sagem.SagemTochkiRegistracii.Add(point);
                var group = new GruppaKontrolnixTochekXPO(uow);
                group.KontolnieTochki.Add(new KontrolnayaTochkaXPO(uow) { TochkaRegistracii = point });
                var sagemLevel = new UrovenDostupaXPO(uow);
                // This level reaches a door of the Sagem device, yet "level" is missing from the
                // Sagem list.
                sagemLevel.Podurovni.Add(new PodurovenDostupaXPO(uow) { PunktDostupa2 = new PunktDostupa2XPO(uow) { Device = sagem } });
                Emp(uow, p, "group", null).GruppaKontrolnixTochek = group;
                // groupNoCard is in the group but has card 0 and no password, so it drops out,
                // while groupCode stays on its password.
                Emp(uow, p, "groupNoCard", null, 0).GruppaKontrolnixTochek = group;
                var code = Emp(uow, p, "groupCode", null, 0);
                code.Password = "7";
                code.GruppaKontrolnixTochek = group;
                Emp(uow, p, "level", sagemLevel);

                var pull = NewPullZk(uow, "PE");
                var level = new UrovenDostupaXPO(uow);
                level.Podurovni.Add(new PodurovenDostupaXPO(uow) { PunktDostupa2 = pull.PunktiDostupa.First() });
                Emp(uow, p, "pullCard", level);
                // pullNoCard has a level that reaches the door but no card and no password, so
                // PullZK leaves it out.
                Emp(uow, p, "pullNoCard", level, 0);
                uow.CommitChanges();
                sagemOid = sagem.Oid;
                pullOid = pull.Oid;
            }
            Assert.Equal(new[] { "group", "groupCode" }, EmpsOnTerminal(sagemOid, p));
            Assert.Equal(new[] { "pullCard" }, EmpsOnTerminal(pullOid, p));
        }

        // A logical link's controller line, following its input's contact type.
        [Fact]
        public void LogicalLinkGivesItsPullZkLine()
        {
            int oid;
            using (var uow = new TimexUnitOfWork())
            {
                var dev = NewPullZk(uow, "L");
                var vhod = new VhodXPO(uow) { Index = 2, TipVhoda = VhodXPO.EnterType.NormallyOpen };
                var vihod = new VihodXPO(uow) { Index = 1 };
                dev.Vhodi.Add(vhod);
                dev.Vihodi.Add(vihod);
                var link = new LogicalLinkXPO(uow) { Input = vhod, Output = vihod, InEventType = EventTypeXPO.GetTypeByID(uow, "SrabativanieVhodaEvent"), Action = LogicalLinkXPO.ActionType.Pulse };
                dev.LogicalLinks.Add(link);
                uow.CommitChanges();
                oid = link.Oid;
            }
            using (var uow = new TimexUnitOfWork())
            {
                var link = uow.GetObjectByKey<LogicalLinkXPO>(oid);
                // Fields in order: the link's Oid, 221 for this event on a NormallyOpen input,
                // InAddr from the input's Index 2, OutType 1 for a VihodXPO output, OutAddr from
                // its Index 1, and OutTime 10 for Pulse. The line ends with CRLF.
                Assert.Equal("Index=" + oid + "\tEventType=221\tInAddr=2\tOutType=1\tOutAddr=1\tOutTime=10\tReserved=0\r\n", link.ToPullZk());
                ((VhodXPO)link.Input).TipVhoda = VhodXPO.EnterType.NormallyClosed;
                // Changing only the input's contact type marks the link itself for saving, and its
                // line now reads EventType=220.
                Assert.Contains(link, uow.GetObjectsToSave().Cast<object>());
                Assert.Contains("EventType=220", link.ToPullZk());
            }
        }

        // An access point as output gives its door; On holds the output, Off releases it.
        [Fact]
        public void LogicalLinkToAnAccessPointHoldsOrReleasesIt()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var dev = NewPullZk(uow, "LD");
                var link = new LogicalLinkXPO(uow)
                {
                    Input = new VhodXPO(uow) { Index = 4 }, Output = dev.PunktiDostupa.Single(d => d.Door == 2),
                    InEventType = EventTypeXPO.GetTypeByID(uow, "DoorOpenedEvent"), Action = LogicalLinkXPO.ActionType.On
                };
                // The link is not committed, so Index is -1. OutType 0 marks an access point,
                // OutAddr is its door number 2, and On gives OutTime 255 where Pulse gave 10.
                Assert.Equal("Index=-1\tEventType=200\tInAddr=4\tOutType=0\tOutAddr=2\tOutTime=255\tReserved=0\r\n", link.ToPullZk());
                link.Action = LogicalLinkXPO.ActionType.Off;
                // Off gives OutTime 0.
                Assert.Contains("\tOutTime=0\t", link.ToPullZk());
            }
        }

        // Data-error info names the unfilled parts; an incomplete link gives no line.
        [Fact]
        public void IncompleteLogicalLinkReportsMissingData()
        {
            using (var uow = new TimexUnitOfWork())
            {
                var link = new LogicalLinkXPO(uow);
                // With no input, output or event type the link prints an empty string, not part of
                // a line.
                Assert.Equal(string.Empty, link.ToPullZk());
                foreach (var name in new[] { "Input", "Output", "InEventType" })
                {
                    var info = new ErrorInfo();
                    link.GetPropertyError(name, info);
                    Assert.Equal("Не все данные заполнены", info.ErrorText);
                    Assert.Equal(ErrorType.Critical, info.ErrorType);
                }
                var none = new ErrorInfo();
                // Action reports no error on the empty link, so ErrorText stays null.
                link.GetPropertyError("Action", none);
                Assert.Null(none.ErrorText);
            }
        }
    }
}
