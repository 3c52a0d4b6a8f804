/*
 * A persistent XPO object holding a name, an EShluzMode value and one Device1XPO. Assigning Device
 * also rewrites the Shluz back-reference on the old and the new device, so the pairing is kept
 * from both ends. Name serves as the object's text form.
 */
using TallaRen.Timex2.Shared.XPO.Source.Devices;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO
{
    public sealed class ShluzXPO : DevExpress.Xpo.XPObject
    {
        private Device1XPO device;

        private string name;

        private EShluzMode shluzMode;
        public ShluzXPO(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        #region Properties

        [System.ComponentModel.DXDisplayName(typeof(ShluzXPO), "Timex", "Terminal")]
        public Device1XPO Device
        {
            get
            {
                return device;
            }
            set
            {
                // Assigning the same instance again does nothing, so no change is raised and
                // neither device is touched.
                if (!ReferenceEquals(value, device))
                {
                    // While XPO is loading or saving, only this side is set, and each device's
                    // Shluz is left as it was read.
                    if (!IsLoading && !IsSaving)
                    {
                        if (device != null)
                        {
                            device.Shluz = null;
                        }
                        if (value != null)
                        {
                            value.Shluz = this;
                        }
                    }
                    SetPropertyValue("Device", ref device, value);
                }
            }
        }

        [System.ComponentModel.DXDisplayName(typeof(ShluzXPO), "Timex", "Nazvanie")]
        public string Name
        {
            get { return name; }
            set { SetPropertyValue("Name", ref name, value); }
        }

        [System.ComponentModel.DXDisplayName(typeof(ShluzXPO), "Timex", "Rejim")]
        public EShluzMode ShluzMode
        {
            get { return shluzMode; }
            set { SetPropertyValue("ShluzMode", ref shluzMode, value); }
        }
        #endregion

        #region object overrides

        /// <summary>
        /// Returns null when no name has been set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
}
