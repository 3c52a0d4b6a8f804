using System;
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Source.Devices
{
    /// <summary>
    /// Capability row of one device model: which SDK drives it, how many access points and
    /// registration points Device1XPO.Init creates, whether each access point gets an extra reader
    /// (and a work mode for it), and whether the model works as a slave, for access control (Skud)
    /// or for time attendance.
    /// </summary>
    public sealed class DeviceTypeInfo1XPO : XPObject
    {
        /// <summary>
        /// SDK family of the model; ZKDevice1XPO.MaxFioLength depends on it.
        /// </summary>
        public enum SDKEType
        {
            Unknown,
            ZK_TFT,
            ZK_BW,
        }

        /// <summary>
        /// Models that the device classes tell apart through Is.
        /// </summary>
        public enum eNames
        {
            Unknown,
            F10,
            F10__ID,
            F11__ID,
            SF101__ID,
            ST_CT880EM,
            ST_FR020EM__ведомый,
        }

        public DeviceTypeInfo1XPO(Session session)
            : base(session)
        {
        }

        #region Properties
        private string name;
        public string Name
        {
            get { return name; }
            set { SetPropertyValue("Name", ref name, value); }
        }

        private eNames deviceType;
        /// <summary>
        /// The model of this row, as Is compares it.
        /// </summary>
        public eNames DeviceType
        {
            get { return deviceType; }
            set { SetPropertyValue("DeviceType", ref deviceType, value); }
        }

        private SDKEType sdkType;
        public SDKEType SDKType
        {
            get { return sdkType; }
            set { SetPropertyValue("SDKType", ref sdkType, value); }
        }

        private int fTochekRegistracii;
        /// <summary>
        /// Registration points (readers) that Init creates.
        /// </summary>
        public int FTochekRegistracii
        {
            get { return fTochekRegistracii; }
            set { SetPropertyValue("FTochekRegistracii", ref fTochekRegistracii, value); }
        }

        private int fPunktovDostupa;
        /// <summary>
        /// Access points (doors) that Init creates.
        /// </summary>
        public int FPunktovDostupa
        {
            get { return fPunktovDostupa; }
            set { SetPropertyValue("FPunktovDostupa", ref fPunktovDostupa, value); }
        }

        private bool pdDopSchitivatelName;
        /// <summary>
        /// Each access point gets its own named extra reader.
        /// </summary>
        public bool PdDopSchitivatelName
        {
            get { return pdDopSchitivatelName; }
            set { SetPropertyValue("PdDopSchitivatelName", ref pdDopSchitivatelName, value); }
        }

        private bool pdDopSchitivatelWorkMode;
        /// <summary>
        /// The extra reader of an access point has a work mode (RejimRaboti).
        /// </summary>
        public bool PdDopSchitivatelWorkMode
        {
            get { return pdDopSchitivatelWorkMode; }
            set { SetPropertyValue("PdDopSchitivatelWorkMode", ref pdDopSchitivatelWorkMode, value); }
        }

        private bool fVedomiy;
        /// <summary>
        /// The model works as a slave reader of another device.
        /// </summary>
        public bool FVedomiy
        {
            get { return fVedomiy; }
            set { SetPropertyValue("FVedomiy", ref fVedomiy, value); }
        }

        private bool fSkud;
        /// <summary>
        /// The model does access control: its employees are chosen by access level.
        /// </summary>
        public bool FSkud
        {
            get { return fSkud; }
            set { SetPropertyValue("FSkud", ref fSkud, value); }
        }

        private bool fAvailableTA;
        /// <summary>
        /// The model also does time attendance: employees with no access level are chosen by
        /// work area or control point group.
        /// </summary>
        public bool FAvailableTA
        {
            get { return fAvailableTA; }
            set { SetPropertyValue("FAvailableTA", ref fAvailableTA, value); }
        }
        #endregion

        /// <summary>
        /// True when the model of this row is one of names.
        /// </summary>
        public bool Is(params eNames[] names)
        {
            return Array.IndexOf(names, DeviceType) >= 0;
        }
    }
}
