/*
 * Persists a named mode value attached to a single Device1XPO terminal. The Device setter keeps
 * that device's RejimZpp back-reference in step with this side.
 */
using TallaRen.Timex2.Shared.XPO.Source.Devices;
using DevExpress.Xpo;
namespace TallaRen.Timex2.Shared.XPO
{

    public sealed class RejimZppXPO : XPObject
    {
        Device1XPO device;
        string name;
        ERejimZPPMode rejimZPPMode;

        public RejimZppXPO(Session session)
            : base(session)
        {
        }
        [System.ComponentModel.DXDisplayName(typeof(RejimZppXPO), "Timex", "Terminal")]
        public Device1XPO Device
        {
            get
            {
                return device;
            }
            set
            {
                // Returns early when the same device is assigned again, so repeated or mirrored
                // assignments cause no further writes.
                if (ReferenceEquals(value, device))
                    return;
                // Back-references are left alone while XPO loads or saves the object, so reading
                // stored rows does not rewrite the devices.
                if (!IsLoading && !IsSaving)
                {
                    // Detaches the previous device first. For example, moving from device A to
                    // device B leaves A.RejimZpp null and B.RejimZpp pointing here.
                    if (device != null)
                    {
                        device.RejimZpp = null;
                    }
                    if (value != null)
                    {
                        value.RejimZpp = this;
                    }
                }
                SetPropertyValue("Device", ref device, value);
            }
        }

        [System.ComponentModel.DXDisplayName(typeof(RejimZppXPO), "Timex", "Nazvanie")]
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

        [System.ComponentModel.DXDisplayName(typeof(RejimZppXPO), "Timex", "Rejim")]
        public ERejimZPPMode RejimZPPMode
        {
            get
            {
                return rejimZPPMode;
            }
            set
            {
                SetPropertyValue("RejimZPPMode", ref rejimZPPMode, value);
            }
        }
        /// <summary>
        /// May return null when no name has been set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
