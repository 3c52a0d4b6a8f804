/*
 * Persists a service entry with its computer name, display name, owning RabochayaStanciyaXPO and
 * the devices linked through the Service-Devices association. The time the service was last online
 * is stored in UTC. Two non-persistent properties are derived from it on every read: a local-time
 * copy for display and a status colour computed by SharedStatic.StatusColor.
 */
using System.Drawing;
using TallaRen.Timex2.Shared.Convertors;
using TallaRen.Timex2.Shared.XPO.Source.Devices;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    public sealed class ServiceXPO : XPObject
    {
        string computerName;
        System.DateTime lastOnlineTimeServerUTC;
        string name;
        RabochayaStanciyaXPO rabochayaStanciya;

        public ServiceXPO(Session session)
            : base(session)
        {
        }

        [DXDisplayName(typeof(ServiceXPO), "Timex", "ComputerName")]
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
        /// This is the collection side of the Service-Devices association, and its matching
        /// reference is declared on Device1XPO.
        /// </summary>
        [Association("Service-Devices")]
        public XPCollection<Device1XPO> Devices  { get { return GetCollection<Device1XPO>("Devices"); } }

        /// <summary>
        /// Not stored. ToLocalTime treats a value of Unspecified kind as UTC, so a timestamp read
        /// back without kind information is still converted from UTC.
        /// </summary>
        [DXDisplayName(typeof(ServiceXPO), "Timex", "LastRefreshTime")]
        [NonPersistent]
        public System.DateTime LastOnlineTime
        {
            get
            {
                return LastOnlineTimeServerUTC.ToLocalTime();
            }
        }

        /// <summary>
        /// Single stored source for both LastOnlineTime and StatusColor; values written here are
        /// treated as UTC because ToLocalTime is applied on read.
        /// </summary>
        public System.DateTime LastOnlineTimeServerUTC
        {
            get
            {
                return lastOnlineTimeServerUTC;
            }
            set
            {
                SetPropertyValue("LastOnlineTimeServerUTC", ref lastOnlineTimeServerUTC, value);
            }
        }

        [DXDisplayName(typeof(ServiceXPO), "Timex", "Title")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                SetPropertyValue("Name", ref name, value);
            }
        }

        [DXDisplayName(typeof(ServiceXPO), "Timex", "RabStanciya")]
        public RabochayaStanciyaXPO RabochayaStanciya
        {
            get
            {
                return rabochayaStanciya;
            }
            set
            {
                SetPropertyValue("RabochayaStanciya", ref rabochayaStanciya, value);
            }
        }

        /// <summary>
        /// Recomputed on each read from the stored UTC time and never saved.
        /// </summary>
        [DXDisplayName(typeof(ServiceXPO), "Timex", "Color")]
        [NonPersistent]
        public Color StatusColor
        {
            get
            {
                return SharedStatic.StatusColor(LastOnlineTimeServerUTC);
            }
        }

        public override string ToString()
        {
            // Uses the owning station's Name, and gives an empty string rather than null when the
            // service has no station.
            return RabochayaStanciya == null ? string.Empty : RabochayaStanciya.Name;
        }
    }
}
