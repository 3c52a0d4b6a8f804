/*
 * Checks operations, their types and workstation services against the shared store, with the
 * catalogue rows seeded in the constructor. Operations are created and committed in one unit of
 * work and read back in fresh ones, so statuses and timestamps come from what was saved. The
 * operation type rules are extension methods called directly on ETypes values, aliased as T,
 * without any session.
 */
using System;
using System.Drawing;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.Convertors;
using TallaRen.Timex2.Shared.XPO;
using TallaRen.Timex2.Shared.XPO.Events.Info;
using TallaRen.Timex2.Shared.XPO.Operation;
using TallaRen.Timex2.Shared.XPO.Source;
using Xunit;
using T = TallaRen.Timex2.Shared.XPO.Operation.OperationTypeXPO.ETypes;

namespace Tests.Timex
{
    public class OperationServiceTests
    {
        public OperationServiceTests() { TimexData.EnsureRows(); }

        // A new operation is Created, stamped at insert, named and detailed by its type.
        [Fact]
        public void OperationStartsCreatedAndIsDescribedByItsType()
        {
            int oid;
            using (var uow = new TimexUnitOfWork())
            {
                // The operator is created inline and saved in the same commit as the operation.
                var op = new OperationXPO(uow) { OperationType = OperationTypeXPO.Find(uow, T.Restart), TimexOperator2 = new TimexOperator2XPO(uow) { Name = "admin" } };
                new OperationFailedEventXPO(uow) { Operation = op };
                uow.CommitChanges();
                oid = op.Oid;
            }
            using (var uow = new TimexUnitOfWork())
            {
                var op = uow.GetObjectByKey<OperationXPO>(oid);
                // The status was never set, so Created is the default given at insert.
                Assert.Equal(OperationStatusXPO.EStatus.Created, op.Status.Status);
                // The comparison is against UtcNow, so CreationTime is expected in UTC; one minute
                // of tolerance covers slow test runs.
                Assert.True((DateTime.UtcNow - op.CreationTime).TotalMinutes < 1);
                Assert.Equal("Перезапуск терминала", op.ToString());
                // The detail has the form "operator name: operation type text".
                Assert.Equal("admin: Перезапуск терминала", new OperationFailedEventXPO(uow) { Operation = op }.DetailV);
                Assert.Equal("Открыть дверь", OperationTypeXPO.Find(uow, T.OpenDoor).ToString());
                Assert.Equal("Realtime", OperationTypeXPO.Find(uow, T.Realtime).ToString());
            }
        }

        // ChangingTime moves on save only after SetStatus, not after other edits.
        [Fact]
        public void ChangingTimeMovesOnlyAfterSetStatus()
        {
            int oid;
            DateTime created;
            using (var uow = new TimexUnitOfWork())
            {
                var op = new OperationXPO(uow) { OperationType = OperationTypeXPO.Find(uow, T.GetData) };
                uow.CommitChanges();
                oid = op.Oid;
                // This value is captured right after the first commit, as the baseline for the
                // later comparisons.
                created = op.ChangingTime;
            }
            // The pause makes any new stamp strictly later than created, even with a coarse clock.
            System.Threading.Thread.Sleep(20);
            using (var uow = new TimexUnitOfWork())
            {
                var op = uow.GetObjectByKey<OperationXPO>(oid);
                op.RunningDetailes = "50%";
                uow.CommitChanges();
                // A fresh unit of work reads the stored value, not the in-memory object that was
                // just edited.
                Assert.Equal(created, new TimexUnitOfWork().GetObjectByKey<OperationXPO>(oid).ChangingTime);
                // Only SetStatus is expected to move ChangingTime on the next commit.
                op.SetStatus(OperationStatusXPO.EStatus.Running);
                uow.CommitChanges();
            }
            var reloaded = new TimexUnitOfWork().GetObjectByKey<OperationXPO>(oid);
            Assert.True(reloaded.ChangingTime > created);
            Assert.Equal(OperationStatusXPO.EStatus.Running, reloaded.Status.Status);
            // The earlier detail edit must survive the status change.
            Assert.Equal("50%", reloaded.RunningDetailes);
        }

        // OperationTypeExt: internal, substitute, priority and duplicate rules.
        [Fact]
        public void OperationTypeRules()
        {
            Assert.True(T.IncrementUploadData.IsInternal());
            Assert.False(T.Realtime.IsInternal());
            Assert.True(T.BlockDoor.IsSubstitute());
            Assert.False(T.SetNormalDoorState.IsSubstitute());
            // The priorities asserted run from SetNormalDoorState at 10 through Shutdown 5,
            // UpdateFirmware 3 and IncrementApplySettings 1, down to Realtime at 0.
            Assert.Equal(10, T.SetNormalDoorState.Priority());
            Assert.Equal(5, T.Shutdown.Priority());
            Assert.Equal(3, T.UpdateFirmware.Priority());
            Assert.Equal(1, T.IncrementApplySettings.Priority());
            Assert.Equal(0, T.Realtime.Priority());
            Assert.False(T.OpenDoor.RemoveIfDuplicated());
            Assert.True(T.SetNormalDoorState.RemoveIfDuplicated());
        }

        // One workstation per computer, its service's colour and name.
        [Fact]
        public void WorkstationIsCreatedOnceAndItsServiceShowsItsState()
        {
            int oid;
            using (var uow = new TimexUnitOfWork())
            {
                // The workstation is keyed to SharedStatic.ComputerName and gets the RabStanciya
                // source type and monitoring settings.
                var ws = RabochayaStanciyaXPO.GetOrCreateRabStanciya(uow);
                oid = ws.Oid;
                Assert.Equal(SharedStatic.ComputerName, ws.ComputerName);
                Assert.Equal(SourceTypeXPO.eType.RabStanciya, ws.SourceType.SourceType);
                Assert.NotNull(ws.MonitoringSettings);
            }
            using (var uow = new TimexUnitOfWork())
            {
                var ws = RabochayaStanciyaXPO.GetOrCreateRabStanciya(uow);
                // The second call must find the existing workstation rather than create another
                // one.
                Assert.Equal(oid, ws.Oid);
                // Both online stamps come from GetServerUTCNow, so the colour is checked against
                // the same clock source.
                var service = new ServiceXPO(uow) { RabochayaStanciya = ws, LastOnlineTimeServerUTC = MsSqlWithTimeStampProvider.GetServerUTCNow() };
                Assert.Equal(Color.LightGreen, service.StatusColor);
                Assert.Equal(SharedStatic.ComputerName, service.ToString());
                // A service with no workstation shows an empty string.
                Assert.Equal("", new ServiceXPO(uow).ToString());
                service.LastOnlineTimeServerUTC = MsSqlWithTimeStampProvider.GetServerUTCNow().AddMinutes(-2);
                // With the last online stamp two minutes old, the colour changes from LightGreen
                // to a different fixed colour.
                Assert.Equal(Color.FromArgb(255, 102, 102), service.StatusColor);
            }
        }
    }
}
