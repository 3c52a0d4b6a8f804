/*
 * EnsureRows looks up each enum value and each realtime event ID and adds only the missing rows,
 * all in one unit of work committed once at the end. DeviceType and Yekaterinburg are single-row
 * lookups that tests use to get specific rows.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.XPO;
using TallaRen.Timex2.Shared.XPO.Events;
using TallaRen.Timex2.Shared.XPO.Operation;
using TallaRen.Timex2.Shared.XPO.Source;
using TallaRen.Timex2.Shared.XPO.Source.Devices;

namespace Tests.Timex
{
    /// <summary>
    /// The catalogue rows the model looks up (source types, event types, operation statuses and
    /// types, device types), created through the model as a caller would. The store is shared by
    /// the whole process, so each row is created only when missing.
    /// </summary>
    internal static class TimexData
    {
        /// <summary>
        /// These names are the lookup keys for the two test device types, so they must stay unique
        /// in the store.
        /// </summary>
        public const string ZkTypeName = "Test ZK TFT";
        public const string PullZkTypeName = "Test PullZK";

        public static void EnsureRows()
        {
            ResManager.InitManager();
            using (var uow = new TimexUnitOfWork())
            {
                foreach (SourceTypeXPO.eType t in Enum.GetValues(typeof(SourceTypeXPO.eType)))
                    if (SourceTypeXPO.FindType(uow, t) == null)
                        new SourceTypeXPO(uow) { SourceType = t };
                foreach (var e in EventTypeXPO.ListRealtimeEvents)
                    if (uow.FindObject<EventTypeXPO>(new BinaryOperator("ID", e.Item1)) == null)
                        new EventTypeXPO(uow) { ID = e.Item1 };
                foreach (OperationStatusXPO.EStatus s in Enum.GetValues(typeof(OperationStatusXPO.EStatus)))
                    if (OperationStatusXPO.Find(uow, s) == null)
                        new OperationStatusXPO(uow) { Status = s };
                foreach (OperationTypeXPO.ETypes t in Enum.GetValues(typeof(OperationTypeXPO.ETypes)))
                    if (OperationTypeXPO.Find(uow, t) == null)
                        new OperationTypeXPO(uow) { Type = t };
                if (DeviceType(uow, ZkTypeName) == null)
                    new DeviceTypeInfo1XPO(uow)
                    {
                        Name = ZkTypeName, DeviceType = DeviceTypeInfo1XPO.eNames.ST_FR020EM__ведомый, SDKType = DeviceTypeInfo1XPO.SDKEType.ZK_TFT,
                        FPunktovDostupa = 2, FTochekRegistracii = 2, PdDopSchitivatelName = true, PdDopSchitivatelWorkMode = true,
                        FSkud = true, FAvailableTA = true
                    };
                if (DeviceType(uow, PullZkTypeName) == null)
                    new DeviceTypeInfo1XPO(uow)
                    {
                        Name = PullZkTypeName, DeviceType = DeviceTypeInfo1XPO.eNames.F10, SDKType = DeviceTypeInfo1XPO.SDKEType.ZK_BW,
                        FPunktovDostupa = 2, FTochekRegistracii = 4, PdDopSchitivatelName = true, FSkud = true
                    };
                // All the added rows are saved together in this one commit.
                uow.CommitChanges();
            }
        }

        public static DeviceTypeInfo1XPO DeviceType(Session session, string name)
        {
            // This returns null when no device type has that name.
            return session.FindObject<DeviceTypeInfo1XPO>(new BinaryOperator("Name", name));
        }

        /// <summary>A zone other than this machine's: UTC+5 all year.</summary>
        public static TimeZoneXPO Yekaterinburg(Session session)
        {
            // A newly made zone is not committed here; the caller's session has to save it.
            return session.FindObject<TimeZoneXPO>(new BinaryOperator("TimeZoneId", "Asia/Yekaterinburg"))
                   ?? new TimeZoneXPO(session) { TimeZoneId = "Asia/Yekaterinburg" };
        }
    }
}
