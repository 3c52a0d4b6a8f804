/*
 * Persists one record per computer, located by its ComputerName, which owns monitoring settings,
 * photo-verification window properties, a service and a client. GetOrCreateRabStanciya is the
 * entry point. It looks up the current computer in the unit of work. Only when no record exists
 * does it serialise creation across processes with a machine-wide named mutex, check again, create
 * the record and commit. A newly created instance gets its own MonitoringSettingsXPO in
 * AfterConstruction, in the same session, so the two are saved together.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using TallaRen.Timex2.Shared.Convertors;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.XPO.Source;
using DevExpress.Xpo;
namespace TallaRen.Timex2.Shared.XPO
{
    public sealed class RabochayaStanciyaXPO : SourceXPO
    {
        string computerName;
        MonitoringSettingsXPO monitoringSettings;
        PhotoVerificationXPO photoVerification;
        ServiceXPO service;
        TimexClientXPO timexClient;

        /// <summary>
        /// XPO calls this only for objects created in code, not for objects loaded from the store,
        /// so an existing record keeps its stored MonitoringSettings.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            MonitoringSettings = new MonitoringSettingsXPO(Session);
        }

        public RabochayaStanciyaXPO(Session session)
            : base(session)
        {
        }

        [DXDisplayName(typeof(RabochayaStanciyaXPO), "Timex", "ComputerName")]
        public string ComputerName
        {
            get
            {
                return computerName;
            }
            set
            {
                SetPropertyValue("ComputerName", ref computerName, value);
            }
        }
        /// <summary>
        /// Aggregated makes the window-property objects parts of this record, so they are deleted
        /// along with it. The association name must match the one declared on
        /// PhotoVerificationWindowPropsXPO.
        /// </summary>
        [DevExpress.Xpo.Association("RabochayaStanciya-PhotoVerificationWindowsProps"), Aggregated]
        public XPCollection<PhotoVerificationWindowPropsXPO> PhotoVerificationWindowsProps
        {
            get { return GetCollection<PhotoVerificationWindowPropsXPO>("PhotoVerificationWindowsProps"); }
        }

        public MonitoringSettingsXPO MonitoringSettings
        {
            get
            {
                return monitoringSettings;
            }
            set
            {
                SetPropertyValue("MonitoringSettings", ref monitoringSettings, value);
            }
        }
        [DXDisplayName(typeof(RabochayaStanciyaXPO), "Timex", "PhotoVerification")]
        public PhotoVerificationXPO PhotoVerification
        {
            get
            {
                return photoVerification;
            }
            set
            {
                SetPropertyValue("PhotoVerification", ref photoVerification, value);
            }
        }

        /// <summary>
        /// Aggregated: the service is treated as owned by this record and is deleted together with
        /// it.
        /// </summary>
        [DXDisplayName(typeof(RabochayaStanciyaXPO), "Timex", "Service")]
        [Aggregated]
        public ServiceXPO Service
        {
            get
            {
                return service;
            }
            set
            {
                SetPropertyValue("Service", ref service, value);
            }
        }

        [Aggregated]
        [DXDisplayName(typeof(RabochayaStanciyaXPO), "Timex", "Client")]
        public TimexClientXPO TimexClient
        {
            get
            {
                return timexClient;
            }
            set
            {
                SetPropertyValue("TimexClient", ref timexClient, value);
            }
        }

        /// <summary>
        /// Returns the first record whose ComputerName equals the given text, or null when nothing
        /// matches.
        /// </summary>
        public static RabochayaStanciyaXPO Find(Session session, String computerName)
        {
            return session.FindObject<RabochayaStanciyaXPO>(new DevExpress.Data.Filtering.BinaryOperator("ComputerName", computerName));
        }

        public static RabochayaStanciyaXPO GetOrCreateRabStanciya(TimexUnitOfWork uow)
        {
            // Fast path that skips the mutex: an existing record is returned straight away and
            // nothing is committed.
            RabochayaStanciyaXPO result = Find(uow, SharedStatic.ComputerName);
            if (result != null)
                return result;
            // Grants the world SID full control of the mutex, so processes running under other
            // accounts can open the same named mutex instead of being refused access.
            MutexSecurity mutexSecurity = new MutexSecurity();
            mutexSecurity.AddAccessRule(
            new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
            MutexRights.FullControl, AccessControlType.Allow));
            bool createdNew;
            // The "Global\" prefix makes the mutex machine-wide, so processes in every logon session
            // of this computer wait on each other.
            Mutex createComputerMutex = new Mutex(false, @"Global\" + SharedStatic.ComputerName, out createdNew,
                                         mutexSecurity);
            try
            {
                createComputerMutex.WaitOne();
                // Checked again after acquiring the mutex, because another process may have
                // created and committed the record while this one waited. Skipping this check
                // would insert a second row for the same computer.
                result = Find(uow, SharedStatic.ComputerName);

                if (result == null)
                {
                    // SourceType is resolved by kind in the same unit of work, and both Name and
                    // ComputerName take the machine's name.
                    result = new RabochayaStanciyaXPO(uow) { Name = SharedStatic.ComputerName, ComputerName = SharedStatic.ComputerName, SourceType = SourceTypeXPO.FindType(uow, SourceTypeXPO.eType.RabStanciya) };
                }

                // The commit happens while the mutex is still held, so a waiting process runs its
                // own check only after the new row is in the store.
                uow.CommitChangesWithConstraint();
                return result;
            }
            finally
            {
                // Runs on success and on exception alike, so a failed commit does not leave other
                // processes blocked on the mutex.
                createComputerMutex.ReleaseMutex();
                createComputerMutex.Dispose();
            }
        }
    }
}
