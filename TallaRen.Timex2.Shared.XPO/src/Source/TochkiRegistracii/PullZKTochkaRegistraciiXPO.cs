/*
 * A registration point tied to a door on a PullZK device through two associations: the current
 * PullZKDevice1 and the obsolete PullZKDevice. Its display overrides read only the door number and
 * PullZKDevice1.
 */
using TallaRen.Timex2.Shared.XPO.Source.Devices.PullZK;
using DevExpress.Xpo;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii
{
    public sealed class PullZKTochkaRegistraciiXPO : TochkaRegistraciiXPO
    {
        public PullZKTochkaRegistraciiXPO(DevExpress.Xpo.Session session)
            : base(session)
        { }

        #region Properties
        private int door;
        public int Door
        {
            get { return door; }
            set { SetPropertyValue("Door", ref door, value); }
        }

        private PullZKDevice1XPO pullZKDevice1;
        /// <summary>
        /// Uses a fixed, unlocalized format, so Door 3 gives "F 3".
        /// </summary>
        [System.ComponentModel.DXDisplayName(typeof(PullZKTochkaRegistraciiXPO), "Timex", "DoorAddress")]
        public override string AddressDescriptionV { get { return string.Format("F {0}", Door); } }
        [DevExpress.Xpo.Association("PullZKDevice1-PullZKTochkaRegistracii")]
        public PullZKDevice1XPO PullZKDevice1
        {
            get { return pullZKDevice1; }
            set { SetPropertyValue("PullZKDevice1", ref pullZKDevice1, value); }
        }

        /// <summary>
        /// Still declared with its own association, but ParentDeviceNameV ignores it, so a point
        /// linked only through this reference shows an empty device name.
        /// </summary>
        [System.Obsolete]
        private PullZKDeviceXPO pullZKDevice;
        [System.Obsolete]
        [DevExpress.Xpo.Association("PullZKDevice-PullZKTochkaRegistracii")]
        public PullZKDeviceXPO PullZKDevice
        {
            get { return pullZKDevice; }
            set { SetPropertyValue("PullZKDevice", ref pullZKDevice, value); }
        }

        /// <summary>
        /// Empty when PullZKDevice1 is unset.
        /// </summary>
        [System.ComponentModel.DXDisplayName(typeof(PullZKTochkaRegistraciiXPO), "Timex", "Device")]
        public override string ParentDeviceNameV { get { return PullZKDevice1 == null ? string.Empty : PullZKDevice1.Name; } }
        #endregion
    }
}
