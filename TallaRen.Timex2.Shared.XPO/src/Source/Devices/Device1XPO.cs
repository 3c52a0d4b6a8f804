/*
 * Keeps one persistent terminal device record in XPO and derives data from it. Connection settings
 * live in explicit delayed fields grouped as "ConnSett", which load together. Most other settings
 * are delayed properties reached by name through GetDelayedPropertyValue and
 * SetDelayedPropertyValue. Two unsaved flags, UpdatedService and UpdatedUI, are raised by some
 * setters, by changes to the Vhodi collection and by deletion. OnSaving turns each raised flag
 * into a server UTC timestamp. The class also builds criteria that choose the employees relevant
 * to the terminal, and finds the time of the latest valid event recorded by the device or its
 * related sources.
 */
namespace TallaRen.Timex2.Shared.XPO.Source.Devices
{
    using TallaRen.Timex2.Shared.CommonClasses;
    using TallaRen.Timex2.Shared.XPO.Source.LogicalRelations;
    using TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa;
    using TallaRen.Timex2.Shared.XPO.Source.VhodiVihodi;
    using DevExpress.Data.Filtering;
    using DevExpress.Xpo;
    using DevExpress.Xpo.Metadata;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Diagnostics.CodeAnalysis;
    using TallaRen.Timex2.Shared.XPO.Operation;
    using TallaRen.Timex2.Shared.XPO.Events;
    using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;

    /// <summary>
    /// Device record whose virtual members (GetTochkiRegistracii, Sources, Init, UptimeTimeout,
    /// CanUseInRealtime, GetEmpsForTerminal) let subclasses supply per-type behaviour; the base
    /// versions return empty or neutral results.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063: ImplementIDisposableCorrectly", Justification = "Using base-function.")]
    public class Device1XPO : SourceXPO
    {
        /// <summary>
        /// Explicit backing holders for the delayed properties whose DelayedAttribute names a
        /// field; each getter casts the holder's object Value back to the property type, and each
        /// connection setter compares before writing.
        /// </summary>
        private readonly XPDelayedProperty activeConnectionType = new XPDelayedProperty();
        private readonly XPDelayedProperty baudRate = new XPDelayedProperty();
        private readonly XPDelayedProperty comPort = new XPDelayedProperty();
        private readonly XPDelayedProperty commPassword = new XPDelayedProperty();
        private readonly XPDelayedProperty devID = new XPDelayedProperty();
        private readonly XPDelayedProperty ip = new XPDelayedProperty();
        private readonly XPDelayedProperty port = new XPDelayedProperty();
        private readonly XPDelayedProperty service = new XPDelayedProperty();
        private readonly XPDelayedProperty timeForServiceUpdate = new XPDelayedProperty();
        private readonly XPDelayedProperty timeForUIPropertiesUpdate = new XPDelayedProperty();
        private readonly XPDelayedProperty vedushhiyPunkt = new XPDelayedProperty();
        private readonly XPDelayedProperty vedushhiyDopSchituvatel = new XPDelayedProperty();

        /// <summary>
        /// Unsaved dirty flags; they are written through their properties, and SetChangingTime
        /// reads and clears them on save.
        /// </summary>
        private bool updatedService;
        private bool updatedUI;
        /// <summary>
        /// Cache for LastOperation; latestOperationCalled records whether the query has run, so a
        /// null result is also cached and not re-queried.
        /// </summary>
        private OperationXPO lastOperation;
        private bool latestOperationCalled;

        public Device1XPO(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// One of the "ConnSett" group members, so reading it also loads IP, Port, DevID, ComPort,
        /// BaudRate, CommPassword and Service. Among these, only this setter and Service raise
        /// UpdatedService.
        /// </summary>
        [DelayedAttribute("activeConnectionType", "ConnSett", true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "ConnectionType")]
        public DeviceConnectionType ActiveConnectionType
        {
            get
            {
                return (DeviceConnectionType)this.activeConnectionType.Value;
            }

            set
            {
                // Value is a boxed object, so Object.Equals compares by value; an unchanged
                // assignment returns early and does not mark the service timestamp for update.
                if (Object.Equals(this.activeConnectionType.Value, value))
                {
                    return;
                }

                this.activeConnectionType.Value = value;
                // Has no effect while the object is loading or saving, because the UpdatedService
                // setter ignores writes then.
                this.UpdatedService = true;
            }
        }

        /// <summary>
        /// The string key given to GetDelayedPropertyValue and SetDelayedPropertyValue must equal
        /// the property name. The same pattern repeats for every property marked
        /// DelayedAttribute(true) without a field name, so renaming a property means changing its
        /// key too.
        /// </summary>
        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "AdministratorCount")]
        public int AdministratorCount
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("AdministratorCount");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("AdministratorCount", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "Algorithm")]
        public FingerPrintXPO.EType AlgoVersion
        {
            get
            {
                return this.GetDelayedPropertyValue<FingerPrintXPO.EType>("AlgoVersion");
            }

            set
            {
                this.SetDelayedPropertyValue<FingerPrintXPO.EType>("AlgoVersion", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "AntiPassback")]
        public int AntiPassback
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("AntiPassback");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("AntiPassback", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "BackupTime")]
        public int BackupTime
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("BackupTime");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("BackupTime", value);
            }
        }

        /// <summary>
        /// Connection baud rate in the "ConnSett" group; it defaults to E115200 in
        /// AfterConstruction and is kept apart from BaudRateDev, though both carry the same display
        /// name.
        /// </summary>
        [DelayedAttribute("baudRate", "ConnSett", true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "BaudRate")]
        public BaudRate BaudRate
        {
            get
            {
                return (BaudRate)this.baudRate.Value;
            }

            set
            {
                // An equal value leaves the holder untouched; unlike ActiveConnectionType, a real
                // change here does not raise UpdatedService.
                if (Object.Equals(this.baudRate.Value, value))
                {
                    return;
                }

                this.baudRate.Value = value;
            }
        }

        /// <summary>
        /// Separate delayed value, not kept in step with BaudRate by any code here.
        /// </summary>
        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "BaudRate")]
        public BaudRate BaudRateDev
        {
            get
            {
                return this.GetDelayedPropertyValue<BaudRate>("BaudRateDev");
            }

            set
            {
                this.SetDelayedPropertyValue<BaudRate>("BaudRateDev", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "IDCardVerifyOnly")]
        public Boolean BioIDCardVerifyOnly
        {
            get
            {
                return this.GetDelayedPropertyValue<Boolean>("BioIDCardVerifyOnly");
            }

            set
            {
                this.SetDelayedPropertyValue<Boolean>("BioIDCardVerifyOnly", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "OneToOneVerifyOnly")]
        public Boolean BioOneToOneVerifyOnly
        {
            get
            {
                return this.GetDelayedPropertyValue<Boolean>("BioOneToOneVerifyOnly");
            }

            set
            {
                this.SetDelayedPropertyValue<Boolean>("BioOneToOneVerifyOnly", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "RegisterMifareCardOnly")]
        public Boolean BioRegisterMifareCardOnly
        {
            get
            {
                return this.GetDelayedPropertyValue<Boolean>("BioRegisterMifareCardOnly");
            }

            set
            {
                this.SetDelayedPropertyValue<Boolean>("BioRegisterMifareCardOnly", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "ThresholdOneToN")]
        public ZKSoftwareTerminalThreshold BioThresholdOneToN
        {
            get
            {
                return this.GetDelayedPropertyValue<ZKSoftwareTerminalThreshold>("BioThresholdOneToN");
            }

            set
            {
                this.SetDelayedPropertyValue<ZKSoftwareTerminalThreshold>("BioThresholdOneToN", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "ThresholdOneToOne")]
        public ZKSoftwareTerminalThreshold BioThresholdOneToOne
        {
            get
            {
                return this.GetDelayedPropertyValue<ZKSoftwareTerminalThreshold>("BioThresholdOneToOne");
            }

            set
            {
                this.SetDelayedPropertyValue<ZKSoftwareTerminalThreshold>("BioThresholdOneToOne", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "ButtonsSound")]
        public Boolean ButtonsSound
        {
            get
            {
                return this.GetDelayedPropertyValue<Boolean>("ButtonsSound");
            }

            set
            {
                this.SetDelayedPropertyValue<Boolean>("ButtonsSound", value);
            }
        }

        /// <summary>
        /// Serial port number in the "ConnSett" group; AfterConstruction sets it to 1.
        /// </summary>
        [DelayedAttribute("comPort", "ConnSett", true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "ComPort")]
        public Int32 ComPort
        {
            get
            {
                return (Int32)this.comPort.Value;
            }

            set
            {
                if (Object.Equals(this.comPort.Value, value))
                {
                    return;
                }

                this.comPort.Value = value;
            }
        }

        /// <summary>
        /// Connection password in the "ConnSett" group, set to an empty string for new objects;
        /// CommPasswordDev is a separate property with the same display name.
        /// </summary>
        [DelayedAttribute("commPassword", "ConnSett", true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "KluchSvyazi")]
        public String CommPassword
        {
            get
            {
                return (String)this.commPassword.Value;
            }

            set
            {
                if (Object.Equals(this.commPassword.Value, value))
                {
                    return;
                }

                this.commPassword.Value = value;
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "KluchSvyazi")]
        public String CommPasswordDev
        {
            get
            {
                return this.GetDelayedPropertyValue<String>("CommPasswordDev");
            }

            set
            {
                this.SetDelayedPropertyValue<String>("CommPasswordDev", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "DateFormat")]
        public ZKSoftwareTerminalDateFormat DateFormat
        {
            get
            {
                return this.GetDelayedPropertyValue<ZKSoftwareTerminalDateFormat>("DateFormat");
            }

            set
            {
                this.SetDelayedPropertyValue<ZKSoftwareTerminalDateFormat>("DateFormat", value);
            }
        }

        /// <summary>
        /// Overridden only to attach a display name; the value comes unchanged from the base class.
        /// </summary>
        [DXDisplayName(typeof(Device1XPO), "Timex", "TerminalType")]
        public override String DescriptionV
        {
            get
            {
                return base.DescriptionV;
            }
        }

        /// <summary>
        /// Device number in the "ConnSett" group, 0 for a new object; DevIDDev is stored on its
        /// own.
        /// </summary>
        [DelayedAttribute("devID", "ConnSett", true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "DevID")]
        public Int32 DevID
        {
            get
            {
                return (Int32)this.devID.Value;
            }

            set
            {
                if (Object.Equals(this.devID.Value, value))
                {
                    return;
                }

                this.devID.Value = value;
            }
        }

        [DelayedAttribute(true)]
        public Int32 DevIDDev
        {
            get
            {
                return this.GetDelayedPropertyValue<Int32>("DevIDDev");
            }

            set
            {
                this.SetDelayedPropertyValue<Int32>("DevIDDev", value);
            }
        }

        /// <summary>
        /// Values pass through UtcDateTimeConverter between the object and the database.
        /// </summary>
        [DelayedAttribute(true)]
        [ValueConverter(typeof(UtcDateTimeConverter))]
        [DXDisplayName(typeof(Device1XPO), "Timex", "DeviceTime")]
        public DateTime DeviceTime
        {
            get
            {
                return this.GetDelayedPropertyValue<DateTime>("DeviceTime");
            }

            set
            {
                this.SetDelayedPropertyValue<DateTime>("DeviceTime", value);
            }
        }

        [DelayedAttribute(true)]
        public Boolean Disabled
        {
            get
            {
                return this.GetDelayedPropertyValue<Boolean>("Disabled");
            }

            set
            {
                this.SetDelayedPropertyValue<Boolean>("Disabled", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "EnableEthernet")]
        public Boolean EnableEthernet
        {
            get
            {
                return this.GetDelayedPropertyValue<Boolean>("EnableEthernet");
            }

            set
            {
                this.SetDelayedPropertyValue<Boolean>("EnableEthernet", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "EnableRs232")]
        public Boolean EnableRs232
        {
            get
            {
                return this.GetDelayedPropertyValue<Boolean>("EnableRs232");
            }

            set
            {
                this.SetDelayedPropertyValue<Boolean>("EnableRs232", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "EnableRs485")]
        public Boolean EnableRs485
        {
            get
            {
                return this.GetDelayedPropertyValue<Boolean>("EnableRs485");
            }

            set
            {
                this.SetDelayedPropertyValue<Boolean>("EnableRs485", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "FingerprintCount")]
        public int FingerprintCount
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("FingerprintCount");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("FingerprintCount", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "Firmware")]
        public String Firmware
        {
            get
            {
                return this.GetDelayedPropertyValue<String>("Firmware");
            }

            set
            {
                this.SetDelayedPropertyValue<String>("Firmware", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "Gateway")]
        public String Gateway
        {
            get
            {
                return this.GetDelayedPropertyValue<String>("Gateway");
            }

            set
            {
                this.SetDelayedPropertyValue<String>("Gateway", value);
            }
        }

        /// <summary>
        /// Address string in the "ConnSett" group, empty for a new object; IPDev is a separate
        /// field with the same display name.
        /// </summary>
        [DelayedAttribute("ip", "ConnSett", true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "IP")]
        public String IP
        {
            get
            {
                return (String)this.ip.Value;
            }

            set
            {
                if (Object.Equals(this.ip.Value, value))
                {
                    return;
                }

                this.ip.Value = value;
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "IP")]
        public String IPDev
        {
            get
            {
                return this.GetDelayedPropertyValue<String>("IPDev");
            }

            set
            {
                this.SetDelayedPropertyValue<String>("IPDev", value);
            }
        }

        #region abstract implementation

        /// <summary>
        /// Builds a multi-line text summary with one labelled line per value. A null TypeInfo
        /// yields an empty type name, null strings concatenate as empty, and enums and objects
        /// appear as their ToString text.
        /// </summary>
        public override String Info
        {
            get
            {
                var builder = new StringBuilder();
                builder.AppendLine("Имя: " + this.Name);
                // This is the only line here that checks TypeInfo for null.
                builder.AppendLine("Тип: " + (this.TypeInfo != null ? this.TypeInfo.Name : String.Empty));
                builder.AppendLine("Сервис" + ": " + this.Service);
                builder.AppendLine("Активное соединение" + ": " + this.ActiveConnectionType);
                builder.AppendLine("IP" + ": " + this.IP);
                builder.AppendLine("Порт" + ": " + this.Port);
                builder.AppendLine("Номер устройства" + ": " + this.DevID);
                builder.AppendLine("Ком порт" + ": " + this.ComPort);
                builder.AppendLine("Прошивка" + ": " + this.Firmware);
                builder.AppendLine("Серийник" + ": " + this.SerialNumber);
                builder.AppendLine("Комментарий" + ": " + this.Comment);
                return builder.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Not stored; it reads TypeInfo.FVedomiy, so TypeInfo must be set before use.
        /// </summary>
        [NonPersistent]
        [DXDisplayName(typeof(Device1XPO), "Timex", "VedomiySchitivatel")]
        public Boolean IsVedomiy
        {
            get
            {
                return this.TypeInfo.FVedomiy;
            }
        }

        /// <summary>
        /// True exactly when a VedushhiyDopSchituvatel is assigned.
        /// </summary>
        [NonPersistent]
        public Boolean IsDopVedomiySchituvatel
        {
            get
            {
                return this.VedushhiyDopSchituvatel != null;
            }
        }

        /// <summary>
        /// A view over WOFailedID that uses -1 to mean off. For example, WOFailedID 7 reads as
        /// true. Setting true writes 0 even if a non-negative id was stored, and setting false
        /// writes -1.
        /// </summary>
        [DXDisplayName(typeof(Device1XPO), "Timex", "UseFailedID")]
        [NonPersistent]
        public bool IsWOFailedID
        {
            get
            {
                return this.WOFailedID > -1;
            }

            set
            {
                if (value)
                {
                    this.WOFailedID = 0;
                }
                else
                {
                    this.WOFailedID = -1;
                }
            }
        }

        /// <summary>
        /// Same -1 rule as IsWOFailedID, applied to WOSiteCode: any value of 0 or more reads as
        /// true, and setting true stores 0.
        /// </summary>
        [NonPersistent]
        [DXDisplayName(typeof(Device1XPO), "Timex", "UseSiteCode")]
        public bool IsWOSiteCode
        {
            get
            {
                return this.WOSiteCode > -1;
            }

            set
            {
                if (value)
                {
                    this.WOSiteCode = 0;
                }
                else
                {
                    this.WOSiteCode = -1;
                }
            }
        }

        /// <summary>
        /// Runs the query on the first read only and returns the cached operation afterwards;
        /// calling UpdateLatestOperation refreshes it.
        /// </summary>
        [ NonPersistent]
        [DXDisplayName(typeof(Device1XPO), "Timex", "Operation")]
        public OperationXPO LastOperation
        {
            get
            {
                if (!this.latestOperationCalled)
                {
                    this.UpdateLatestOperation();
                }

                return this.lastOperation;
            }
        }

        /// <summary>
        /// Finds the OperationXPO of this device whose ChangingTime equals the largest ChangingTime
        /// among this device's operations. It uses a free join in the criteria, passing the device
        /// twice. The result is null when the device has no operations, and one of the tied
        /// operations when several share the maximum.
        /// </summary>
        public void UpdateLatestOperation()
        {
            // Set before the query so later LastOperation reads use the cached result, including a
            // null one.
            this.latestOperationCalled = true;
            this.lastOperation =
                Session.FindObject<OperationXPO>(CriteriaOperator.Parse("Device = ? AND ChangingTime = [<OperationXPO>][Device = ?].Max(ChangingTime)",
                this, this));
        }

        /// <summary>
        /// Nullable, so a device whose settings were never downloaded stores null rather than a
        /// default date.
        /// </summary>
        [DelayedAttribute(true)]
        [ValueConverter(typeof(UtcDateTimeConverter))]
        [DXDisplayName(typeof(Device1XPO), "Timex", "LastRefreshTime")]
        public DateTime? LastSettingsDownloadTime
        {
            get
            {
                return this.GetDelayedPropertyValue<DateTime?>("LastSettingsDownloadTime");
            }

            set
            {
                this.SetDelayedPropertyValue<DateTime?>("LastSettingsDownloadTime", value);
            }
        }

        /// <summary>
        /// A new device gets its own LatestTransactionXPO here and another for settings, both
        /// created in AfterConstruction.
        /// </summary>
        [DelayedAttribute(true)]
        public LatestTransactionXPO LatestDataTransaction
        {
            get
            {
                return this.GetDelayedPropertyValue<LatestTransactionXPO>("LatestDataTransaction");
            }

            set
            {
                this.SetDelayedPropertyValue<LatestTransactionXPO>("LatestDataTransaction", value);
            }
        }

        [DelayedAttribute(true)]
        public LatestTransactionXPO LatestSettingsTransaction
        {
            get
            {
                return this.GetDelayedPropertyValue<LatestTransactionXPO>("LatestSettingsTransaction");
            }

            set
            {
                this.SetDelayedPropertyValue<LatestTransactionXPO>("LatestSettingsTransaction", value);
            }
        }

        /// <summary>
        /// Aggregated association: the linked LogicalLinkXPO objects belong to this device and are
        /// deleted with it. They also take part in GetCriteriaFilterBySource.
        /// </summary>
        [Aggregated]
        [Association("Device-LogicalLinks")]
        public XPCollection<LogicalLinkXPO> LogicalLinks
        {
            get
            {
                return this.GetCollection<LogicalLinkXPO>("LogicalLinks");
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "MAC")]
        public String MAC
        {
            get
            {
                return this.GetDelayedPropertyValue<String>("MAC");
            }

            set
            {
                this.SetDelayedPropertyValue<String>("MAC", value);
            }
        }

        /// <summary>
        /// Delayed integer read and written through its name, like the other setting properties.
        /// </summary>
        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "MenuExitTimeout")]
        public int MenuExitTimeout
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("MenuExitTimeout");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("MenuExitTimeout", value);
            }
        }

        /// <summary>
        /// Nullable, so null can be stored as distinct from a key of 0.
        /// </summary>
        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "CardKey")]
        public Int32? MifareCardKey
        {
            get
            {
                return this.GetDelayedPropertyValue<int?>("MifareCardKey");
            }

            set
            {
                this.SetDelayedPropertyValue<int?>("MifareCardKey", value);
            }
        }

        /// <summary>
        /// Stored as a byte, which limits it to the range 0..255.
        /// </summary>
        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "FingerprintCountForPerson")]
        public byte MifareFingerprintForPersonCount
        {
            get
            {
                return this.GetDelayedPropertyValue<byte>("MifareFingerprintForPersonCount");
            }

            set
            {
                this.SetDelayedPropertyValue<byte>("MifareFingerprintForPersonCount", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "SectorCount")]
        public int MifareFingerprintSectorCount
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("MifareFingerprintSectorCount");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("MifareFingerprintSectorCount", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "StartSectorNumber")]
        public int MifareFingerprintStartSectorNumber
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("MifareFingerprintStartSectorNumber");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("MifareFingerprintStartSectorNumber", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "NetSpeed")]
        public ZKSoftwareTerminalNetSpeed NetSpeed
        {
            get
            {
                return this.GetDelayedPropertyValue<ZKSoftwareTerminalNetSpeed>("NetSpeed");
            }

            set
            {
                this.SetDelayedPropertyValue<ZKSoftwareTerminalNetSpeed>("NetSpeed", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "Netmask")]
        public String Netmask
        {
            get
            {
                return this.GetDelayedPropertyValue<String>("Netmask");
            }

            set
            {
                this.SetDelayedPropertyValue<String>("Netmask", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "PasswordCount")]
        public int PasswordCount
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("PasswordCount");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("PasswordCount", value);
            }
        }

        [DelayedAttribute("port", "ConnSett", true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "Port")]
        public int Port
        {
            get
            {
                return (Int32)this.port.Value;
            }

            set
            {
                if (Object.Equals(this.port.Value, value))
                {
                    return;
                }

                this.port.Value = value;
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "SleepModeOption")]
        public ZKSoftwareTerminalSleepModeOption PowerSleepModeOption
        {
            get
            {
                return this.GetDelayedPropertyValue<ZKSoftwareTerminalSleepModeOption>("PowerSleepModeOption");
            }

            set
            {
                this.SetDelayedPropertyValue<ZKSoftwareTerminalSleepModeOption>("PowerSleepModeOption", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "SleepTimeout")]
        public int PowerSleepTimeout
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("PowerSleepTimeout");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("PowerSleepTimeout", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "ProductCode")]
        public String ProductCode
        {
            get
            {
                return this.GetDelayedPropertyValue<String>("ProductCode");
            }

            set
            {
                this.SetDelayedPropertyValue<String>("ProductCode", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "ProductionDate")]
        public DateTime ProductionDate
        {
            get
            {
                return this.GetDelayedPropertyValue<DateTime>("ProductionDate");
            }

            set
            {
                this.SetDelayedPropertyValue<DateTime>("ProductionDate", value);
            }
        }

        /// <summary>
        /// Aggregated access points owned by the device; Init fills it, and GetCriteriaSkud matches
        /// access levels against it.
        /// </summary>
        [Association("Device-PunktDostupa"), Aggregated]
        public XPCollection<PunktDostupa2XPO> PunktiDostupa
        {
            get
            {
                return this.GetCollection<PunktDostupa2XPO>("PunktiDostupa");
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "RecordsCount")]
        public Int64 Records
        {
            get
            {
                return this.GetDelayedPropertyValue<Int64>("Records");
            }

            set
            {
                this.SetDelayedPropertyValue<Int64>("Records", value);
            }
        }

        /// <summary>
        /// Aggregated reference, so the RejimZppXPO is treated as owned by this device and removed
        /// with it.
        /// </summary>
        [DelayedAttribute(true), Aggregated]
        [DXDisplayName(typeof(Device1XPO), "Timex", "RejimZPP")]
        public RejimZppXPO RejimZpp
        {
            get
            {
                return this.GetDelayedPropertyValue<RejimZppXPO>("RejimZpp");
            }

            set
            {
                this.SetDelayedPropertyValue<RejimZppXPO>("RejimZpp", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "SerialNumber")]
        public String SerialNumber
        {
            get
            {
                return this.GetDelayedPropertyValue<String>("SerialNumber");
            }

            set
            {
                this.SetDelayedPropertyValue<String>("SerialNumber", value);
            }
        }

        /// <summary>
        /// Association end of "Service-Devices" and a member of the "ConnSett" group. A real change
        /// raises UpdatedService, which makes the next save stamp TimeForServiceUpdate.
        /// </summary>
        [DelayedAttribute("service", "ConnSett", true)]
        [Association("Service-Devices")]
        [DXDisplayName(typeof(Device1XPO), "Timex", "Service")]
        [SuppressMessage("Microsoft.Naming", @"CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Service", Justification = @"Original link to shared objects model.")]
        public ServiceXPO Service
        {
            get
            {
                return (ServiceXPO)this.service.Value;
            }

            set
            {
                // Compared by reference because the value is a persistent object; reassigning the
                // same instance returns early and does not flag an update.
                if (ReferenceEquals(this.service.Value, value))
                {
                    return;
                }

                this.service.Value = value;
                this.UpdatedService = true;
            }
        }

        /// <summary>
        /// Aggregated gateway object; it shares the "Gateway" display name with the Gateway address
        /// string, but the two are stored separately.
        /// </summary>
        [DelayedAttribute(true)]
        [Aggregated]
        [DXDisplayName(typeof(Device1XPO), "Timex", "Gateway")]
        public ShluzXPO Shluz
        {
            get
            {
                return this.GetDelayedPropertyValue<ShluzXPO>("Shluz");
            }

            set
            {
                this.SetDelayedPropertyValue<ShluzXPO>("Shluz", value);
            }
        }

        /// <summary>
        /// A new device gets a DeviceStatusXPO that points back to it in AfterConstruction.
        /// </summary>
        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "Status")]
        public DeviceStatusXPO Status
        {
            get
            {
                return this.GetDelayedPropertyValue<DeviceStatusXPO>("Status");
            }

            set
            {
                this.SetDelayedPropertyValue<DeviceStatusXPO>("Status", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "SuperLogCount")]
        public int SuperLogCount
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("SuperLogCount");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("SuperLogCount", value);
            }
        }

        /// <summary>
        /// Member of the "Update" delayed group together with TimeForUIPropertiesUpdate.
        /// SetChangingTime sets it to server UTC time when UpdatedService is raised at save. The
        /// setter has no equality check.
        /// </summary>
        [DelayedAttribute("timeForServiceUpdate", "Update", true)]
        public DateTime TimeForServiceUpdate
        {
            get
            {
                return (DateTime)this.timeForServiceUpdate.Value;
            }

            set
            {
                this.timeForServiceUpdate.Value = value;
            }
        }

        /// <summary>
        /// Stamped by SetChangingTime from server UTC time whenever UpdatedUI is raised at save,
        /// including on the first save and on deletion.
        /// </summary>
        [DelayedAttribute("timeForUIPropertiesUpdate", "Update", true)]
        public DateTime TimeForUIPropertiesUpdate
        {
            get
            {
                return (DateTime)this.timeForUIPropertiesUpdate.Value;
            }

            set
            {
                this.timeForUIPropertiesUpdate.Value = value;
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "TimeZone")]
        public TimeZoneXPO TimeZone
        {
            get
            {
                return this.GetDelayedPropertyValue<TimeZoneXPO>("TimeZone");
            }

            set
            {
                this.SetDelayedPropertyValue<TimeZoneXPO>("TimeZone", value);
            }
        }

        /// <summary>
        /// Read without null checks by IsVedomiy, GetCriteriaSkud, GetEmpsForTerminal and Init, so
        /// those members need it assigned.
        /// </summary>
        [DelayedAttribute(true)]
        public DeviceTypeInfo1XPO TypeInfo
        {
            get
            {
                return this.GetDelayedPropertyValue<DeviceTypeInfo1XPO>("TypeInfo");
            }

            set
            {
                this.SetDelayedPropertyValue<DeviceTypeInfo1XPO>("TypeInfo", value);
            }
        }

        /// <summary>
        /// Unsaved flag that tells the next save to refresh TimeForUIPropertiesUpdate;
        /// AfterConstruction and OnDeleting raise it.
        /// </summary>
        [NonPersistent]
        public Boolean UpdatedUI
        {
            get 
            {
                return updatedUI; 
            }

            set 
            {
                // Writes made while XPO loads or saves the object are dropped. SetChangingTime
                // therefore clears the backing field directly, bypassing this guard and the
                // OnChanged call.
                if (this.IsSaving || this.IsLoading)
                {
                    return;
                }

                this.updatedUI = value; 
                this.OnChanged(); 
            }
        }

        /// <summary>
        /// Number of seconds WaitForUptime blocks for; the base value 0 means no wait.
        /// </summary>
        public virtual int UptimeTimeout
        {
            get
            {
                return 0;
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "UserCount")]
        public Int64 Users
        {
            get
            {
                return this.GetDelayedPropertyValue<Int64>("Users");
            }

            set
            {
                this.SetDelayedPropertyValue<Int64>("Users", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "Version")]
        public String Version
        {
            get
            {
                return this.GetDelayedPropertyValue<String>("Version");
            }

            set
            {
                this.SetDelayedPropertyValue<String>("Version", value);
            }
        }

        /// <summary>
        /// Aggregated inputs; OnLoaded watches this collection so that adding or removing an input,
        /// or changing its Device, Index or TipVhoda, raises UpdatedService.
        /// </summary>
        [Association("Device-Vhod")]
        [Aggregated]
        [DXDisplayName(typeof(Device1XPO), "Timex", "Vxodi")]
        public XPCollection<VhodXPO> Vhodi
        { 
            get 
            {
                return this.GetCollection<VhodXPO>("Vhodi"); 
            } 
        }

        [Association("Device-Vihod")]
        [Aggregated]
        [DXDisplayName(typeof(Device1XPO), "Timex", "Vixodi")]
        public XPCollection<VihodXPO> Vihodi
        { 
            get 
            {
                return this.GetCollection<VihodXPO>("Vihodi"); 
            } 
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "NameOutput")]
        public Boolean VivodImeni
        {
            get
            {
                return this.GetDelayedPropertyValue<Boolean>("VivodImeni");
            }

            set
            {
                this.SetDelayedPropertyValue<Boolean>("VivodImeni", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "PhotoOutput")]
        public Boolean VivodPhoto
        {
            get
            {
                return this.GetDelayedPropertyValue<Boolean>("VivodPhoto");
            }

            set
            {
                this.SetDelayedPropertyValue<Boolean>("VivodPhoto", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "ZvukovoeSoprovojdenie")]
        public Boolean Voice
        {
            get
            {
                return this.GetDelayedPropertyValue<Boolean>("Voice");
            }

            set
            {
                this.SetDelayedPropertyValue<Boolean>("Voice", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "Volume")]
        public int Volume
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("Volume");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("Volume", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "BitsCount")]
        public int WIBitsCount
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("WIBitsCount");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("WIBitsCount", value);
            }
        }

        /// <summary>
        /// Delayed string kept by name like its neighbours; no logic here reads it.
        /// </summary>
        [DelayedAttribute(true)]
        public String WIFormat
        {
            get
            {
                return this.GetDelayedPropertyValue<String>("WIFormat");
            }

            set
            {
                this.SetDelayedPropertyValue<String>("WIFormat", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "PulseInterval")]
        public int WIPulseInterval
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("WIPulseInterval");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("WIPulseInterval", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "PulseWidth")]
        public int WIPulseWidth
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("WIPulseWidth");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("WIPulseWidth", value);
            }
        }

        [DelayedAttribute(true)]
        public ZKSoftwareTerminalWiegandDataType WIType
        {
            get
            {
                return this.GetDelayedPropertyValue<ZKSoftwareTerminalWiegandDataType>("WIType");
            }

            set
            {
                this.SetDelayedPropertyValue<ZKSoftwareTerminalWiegandDataType>("WIType", value);
            }
        }

        /// <summary>
        /// Stores -1 when the failed-id output is off, according to IsWOFailedID; 0 and above count
        /// as on.
        /// </summary>
        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "FailedID")]
        public int WOFailedID
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("WOFailedID");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("WOFailedID", value);
            }
        }

        [DelayedAttribute(true)]
        public ZKSoftwareTerminalWiegandOutputFormat WOFormat
        {
            get
            {
                return this.GetDelayedPropertyValue<ZKSoftwareTerminalWiegandOutputFormat>("WOFormat");
            }

            set
            {
                this.SetDelayedPropertyValue<ZKSoftwareTerminalWiegandOutputFormat>("WOFormat", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "PulseInterval")]
        public int WOPulseInterval
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("WOPulseInterval");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("WOPulseInterval", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "PulseWidth")]
        public int WOPulseWidth
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("WOPulseWidth");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("WOPulseWidth", value);
            }
        }

        /// <summary>
        /// Uses the same -1 for off as WOFailedID; IsWOSiteCode reads and writes it.
        /// </summary>
        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "SiteCode")]
        public int WOSiteCode
        {
            get
            {
                return this.GetDelayedPropertyValue<int>("WOSiteCode");
            }

            set
            {
                this.SetDelayedPropertyValue<int>("WOSiteCode", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "DataType")]
        public ZKSoftwareTerminalWiegandDataType WOType
        {
            get
            {
                return this.GetDelayedPropertyValue<ZKSoftwareTerminalWiegandDataType>("WOType");
            }

            set
            {
                this.SetDelayedPropertyValue<ZKSoftwareTerminalWiegandDataType>("WOType", value);
            }
        }

        [DelayedAttribute(true)]
        [DXDisplayName(typeof(Device1XPO), "Timex", "WatchDog")]
        public Boolean WatchDog
        {
            get
            {
                return this.GetDelayedPropertyValue<Boolean>("WatchDog");
            }

            set
            {
                this.SetDelayedPropertyValue<Boolean>("WatchDog", value);
            }
        }

        /// <summary>
        /// Unsaved flag raised by ActiveConnectionType, Service and input changes. At save,
        /// SetChangingTime turns it into a new TimeForServiceUpdate and clears it.
        /// </summary>
        [NonPersistent]
        public Boolean UpdatedService
        {
            get 
            {
                return updatedService; 
            }

            set 
            {
                if (this.IsSaving || this.IsLoading)
                {
                    return;
                }

                this.updatedService = value; 
                this.OnChanged(); 
            }
        }

        /// <summary>
        /// Keeps a two-way link with PunktDostupa2XPO.Vedomiy. For example, if A.VedushhiyPunkt
        /// moves from P1 to P2, P1.Vedomiy is cleared only if it still points to A, and then
        /// P2.Vedomiy becomes A.
        /// </summary>
        [DelayedAttribute("vedushhiyPunkt", true)]
        public PunktDostupa2XPO VedushhiyPunkt
        {
            get
            {
                return (PunktDostupa2XPO)this.vedushhiyPunkt.Value;
            }

            set
            {
                // Reassigning the current point does nothing, so the other side is not rewritten
                // and no change is raised.
                if (ReferenceEquals(value, this.vedushhiyPunkt.Value))
                {
                    return;
                }

                var old = this.vedushhiyPunkt.Value as PunktDostupa2XPO;
                this.vedushhiyPunkt.Value = value;

                // While loading, only the stored reference is restored; the other side is not
                // touched and no change is raised.
                if (this.IsLoading)
                {
                    return;
                }

                // The old point is released only if it still refers to this device, so a point
                // already re-linked to another device keeps that link.
                if (old != null && ReferenceEquals(old.Vedomiy, this))
                {
                    old.Vedomiy = null;
                }

                if (this.vedushhiyPunkt.Value != null)
                {
                    ((PunktDostupa2XPO)this.vedushhiyPunkt.Value).Vedomiy = this;
                }

                // Raises the change by property name only, after both sides are consistent.
                this.OnChanged("VedushhiyPunkt");
            }
        }

        /// <summary>
        /// Same two-way scheme as VedushhiyPunkt, applied to DopSchituvatel1XPO.Vedomiy;
        /// IsDopVedomiySchituvatel reads this value.
        /// </summary>
        [DelayedAttribute("vedushhiyDopSchituvatel", true)]
        public DopSchituvatel1XPO VedushhiyDopSchituvatel
        {
            get
            {
                return (DopSchituvatel1XPO)this.vedushhiyDopSchituvatel.Value;
            }

            set
            {
                if (ReferenceEquals(value, this.vedushhiyDopSchituvatel.Value))
                {
                    return;
                }

                var old = this.vedushhiyDopSchituvatel.Value as DopSchituvatel1XPO;
                this.vedushhiyDopSchituvatel.Value = value;

                if (this.IsLoading)
                {
                    return;
                }

                // Releases the old reader only if its Vedomiy is still this device.
                if (old != null && ReferenceEquals(old.Vedomiy, this))
                {
                    old.Vedomiy = null;
                }

                if (this.vedushhiyDopSchituvatel.Value != null)
                {
                    ((DopSchituvatel1XPO)this.vedushhiyDopSchituvatel.Value).Vedomiy = this;
                }

                this.OnChanged("VedushhiyDopSchituvatel");
            }
        }

        /// <summary>
        /// True for every connection type other than Offline; subclasses may override it.
        /// </summary>
        public virtual bool CanUseInRealtime
        {
            get
            {
                return this.ActiveConnectionType != DeviceConnectionType.Offline;
            }
        }

        #region implemented abstract members of SourceXPO

        /// <summary>
        /// XPO calls this for newly created objects, not for loaded ones. It sets defaults and
        /// creates the owned status and transaction objects in the same session. Setting
        /// ActiveConnectionType here raises UpdatedService, and UpdatedUI is raised last, so the
        /// first save stamps both update times.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Looks up the device source type in the current session.
            this.SourceType = SourceTypeXPO.FindType(this.Session, SourceTypeXPO.eType.Device);

            this.Status = new DeviceStatusXPO(this.Session) { Device = this };
            this.LatestDataTransaction = new LatestTransactionXPO(this.Session);
            this.LatestSettingsTransaction = new LatestTransactionXPO(this.Session);

            // Both times come from the database server clock, not the local machine, so every
            // client stamps against one clock.
            this.TimeForServiceUpdate = MsSqlWithTimeStampProvider.GetServerUTCNow();
            this.TimeForUIPropertiesUpdate = MsSqlWithTimeStampProvider.GetServerUTCNow();
            this.DevID = 0;
            this.Port = 0;
            this.EnableEthernet = true;
            this.EnableRs232 = true;
            this.EnableRs485 = true;
            this.ActiveConnectionType = DeviceConnectionType.Ethernet;
            this.BaudRate = BaudRate.E115200;
            this.ComPort = 1;
            this.CommPassword = String.Empty;
            this.IP = String.Empty;
            this.UpdatedUI = true; 
        }

        #endregion

        #region calculate persons on terminal

        /// <summary>
        /// Selects employees whose Uvolen is null or later than now, and whose PrinyatNaRabotu is
        /// null or not later than now. Now is server UTC time converted by TimeZone.ToThisTZ, so
        /// TimeZone must be set. For example, with now at 10:00, an Uvolen of 09:00 excludes the
        /// employee.
        /// </summary>
        private CriteriaOperator GetCriteriaEmpNowWork()
        {
            var now = this.TimeZone.ToThisTZ(MsSqlWithTimeStampProvider.GetServerUTCNow());
            return CriteriaOperator.Parse("(Uvolen is null || ? < Uvolen) && (PrinyatNaRabotu is null || ? >= PrinyatNaRabotu)", now, now);
        }
        
        /// <summary>
        /// Loads all RabochieOblasti and GruppiKontolnixTochek objects of the session and filters
        /// them in memory. It keeps those whose registration points overlap GetTochkiRegistracii().
        /// The result matches employees by either OblastDostupa or GruppaKontrolnixTochek.
        /// </summary>
        private CriteriaOperator GetCriteriaTA()
        {
            // An area is kept if any registration point of its entry or exit areas is one of this
            // device's registration points; GetTochkiRegistracii() is evaluated again for each
            // area.
            var oblastiDostupa =
                (new RabochieOblastiXpoCollection
                 {
                     Session = this.Session
                 })
                .Where((item) => 
                       GetTochkiRegistracii()
                           .Intersect(item.OblastiVxoda.SelectMany((oblast) => oblast.TochkiRegistracii)
                                      .Union(item.OblastiVixoda.SelectMany((oblast) => oblast.TochkiRegistracii)))
                           .Any())
                .ToList();

            // A group is kept if any of its control points refers to one of this device's
            // registration points.
            var gruppiKontrolnixTochek = 
                (new GruppiKontolnixTochekXpoCollection 
                 {
                     Session = this.Session
                 })
                .Where((group) => 
                       GetTochkiRegistracii()
                           .Intersect(group.KontolnieTochki
                                      .Select((tochka) => tochka.TochkaRegistracii))
                           .Any())
                .ToList();

            // The two InOperators are combined with OR, so an employee matches through either
            // path.
            return new InOperator("OblastDostupa", oblastiDostupa)
                 | new InOperator("GruppaKontrolnixTochek", gruppiKontrolnixTochek);
        }

        /// <summary>
        /// Matches employees whose UrovenDostupa is an access level with at least one sublevel on
        /// one of this device's access points. The level list is filtered in memory from all levels
        /// in the session.
        /// </summary>
        private CriteriaOperator GetCriteriaSkud()
        {
            var urovniDostupa = 
                (new UrovniDostupaXpoCollection 
                 {
                     Session = this.Session
                 })
                .Where((item) => 
                       item.Podurovni.Any(
                           (pod) => this.PunktiDostupa.Contains(pod.PunktDostupa2)))
                .ToList();

            CriteriaOperator skud = new InOperator("UrovenDostupa", urovniDostupa);

            if (this.TypeInfo.FAvailableTA)
            {
                // When the device type also supports TA, employees without any UrovenDostupa can
                // still match through the TA criteria.
                skud |= (new NullOperator("UrovenDostupa")) & this.GetCriteriaTA();
            }

            return skud;
        }

        /// <summary>
        /// Combines the working-now filter with the access filter chosen by TypeInfo.FSkud: access
        /// levels when true, TA areas and groups when false. It runs the query and returns the
        /// employees as a list.
        /// </summary>
        public virtual List<EmployerXPO> GetEmpsForTerminal()
        {
            return new EmploeeXpoCollection
            {
                Session = this.Session,
                Criteria = this.GetCriteriaEmpNowWork() & (this.TypeInfo.FSkud ? this.GetCriteriaSkud() : this.GetCriteriaTA())
            }
            .ToList();
        }

        #endregion

        /// <summary>
        /// The base device has no registration points, so the TA criteria built from it match
        /// through no area or group; subclasses override this.
        /// </summary>
        public virtual IEnumerable<TochkaRegistraciiXPO> GetTochkiRegistracii()
        {
            return Enumerable.Empty<TochkaRegistraciiXPO>();
        }

        /// <summary>
        /// Creates TypeInfo.FPunktovDostupa access points, numbered by Door from 1. For example, a
        /// device named "Gate" with 2 points gets "Gate 1" with Door 1 and "Gate 2" with Door 2.
        /// Each call appends new points without checking for existing ones.
        /// </summary>
        public virtual void Init()
        {
            for (var i = 0; i < this.TypeInfo.FPunktovDostupa; i++)
            {
                var punktDostupa = new PunktDostupa2XPO(this.Session)
                                       {
                                           Name = String.Format("{0} {1}", this.Name, i + 1),
                                           Door = i + 1
                                       };

                // Types that set PdDopSchitivatelName also get one extra reader per point, named
                // after the point with a resource suffix.
                if (this.TypeInfo.PdDopSchitivatelName)
                {
                    punktDostupa.DopSchitivatel1 = new DopSchituvatel1XPO(this.Session)
                                                   {
                                                       SourceType = SourceTypeXPO.FindType(this.Session, SourceTypeXPO.eType.DopSchitivatel),
                                                       Name = punktDostupa.Name + " " + ResManager.DopolnitelniySchitivatel
                                                   };
                }

                this.PunktiDostupa.Add(punktDostupa);
            }
        }

        /// <summary>
        /// Builds an OR of "&lt;typeName&gt; sourceFieldName == source" over the device itself, its
        /// Sources(), LogicalLinks, Vhodi and Vihodi; Union drops duplicates. For example, a device
        /// with two inputs and nothing else yields three ORed terms. The seed is null, and OR with
        /// a null operand yields the other operand.
        /// </summary>
        private CriteriaOperator GetCriteriaFilterBySource(string typeName, string sourceFieldName)
        {
            var relatedSources =
                new SourceXPO[] { this }
                .Union(this.Sources())
                .Union(this.LogicalLinks)
                .Union(this.Vhodi)
                .Union(this.Vihodi);

            return relatedSources.Aggregate(null as CriteriaOperator,
                (CriteriaOperator criteria, SourceXPO item) => criteria |
                CriteriaOperator.Parse(
                    String.Format("<{0}> {1} == ?", typeName, sourceFieldName),
                    item));
        }

        /// <summary>
        /// Finds the latest valid event time of the device and its related sources across every
        /// realtime event type, then returns the TimeSource of an event at that UTC time. It
        /// returns DateTime.MinValue when no such event exists.
        /// </summary>
        public DateTime GetLastRecordTime()
        {
            var eventBaseType = typeof(Event1XPO);

            // Collects exported types from Event1XPO's assembly that derive from Event1XPO and
            // carry RealtimeDeviceEventAttribute; Event1XPO itself qualifies if it has the
            // attribute.
            var eventTypes =
                Assembly.GetAssembly(eventBaseType)
                    .GetExportedTypes()
                    .Where((type) =>
                        eventBaseType.IsAssignableFrom(type) &&
                        type.GetCustomAttributes(typeof(RealtimeDeviceEventAttribute), false).Any())
                    .ToList();

            // The filter by this device's sources, per event type and its source property.
            var sourceFilters = eventTypes.ToDictionary(item => item, item =>
                GetCriteriaFilterBySource(item.Name, ((RealtimeDeviceEventAttribute)item.GetCustomAttributes(typeof(RealtimeDeviceEventAttribute), false).First()).SourceName));

            // Evaluates one Max(TimeUTC) per event type, restricted to valid times and this
            // device's sources. Max over these boxed results skips nulls, so it is null only when
            // no type has a matching event or the type list is empty.
            var timeOfLastRecord =
                eventTypes
                    .Select((item) => this.Session.Evaluate<Event1XPO>(
                        CriteriaOperator.Parse(String.Format("Max(<{0}>TimeUTC)", item.Name)),
                        new BinaryOperator("IsTimeValid", true)
                        & sourceFilters[item]))
                    .Max();

            if (timeOfLastRecord != null)
            {
                // Finds a valid event of this device's sources with exactly that UTC time and
                // returns its TimeSource. Several events can share the time, and any one of them
                // may be returned.
                return this.Session
                    .FindObject<Event1XPO>(
                        new BinaryOperator("IsTimeValid", true)
                        & eventTypes.Aggregate(null as CriteriaOperator,
                            (CriteriaOperator criteria, Type item) => criteria |
                            new BinaryOperator(
                                String.Format("<{0}>TimeUTC", item.Name),
                                timeOfLastRecord)
                            & sourceFilters[item]))
                    .TimeSource;
            }
            else
            {
                // Used when no matching event exists.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// The base device has no extra related sources; subclasses may return more for
        /// GetCriteriaFilterBySource.
        /// </summary>
        public virtual List<SourceXPO> Sources()
        {
            return new List<SourceXPO>();
        }

        public override string ToString()
        { 
            return this.Name; 
        }

        /// <summary>
        /// Blocks the calling thread for UptimeTimeout seconds; for example, 30 gives Sleep(30000).
        /// </summary>
        public void WaitForUptime()
        {
            System.Threading.Thread.Sleep(this.UptimeTimeout * 1000);
        }

        /// <summary>
        /// Raises UpdatedUI so that saving the deletion also refreshes TimeForUIPropertiesUpdate.
        /// </summary>
        protected override void OnDeleting()
        {
            this.UpdatedUI = true;
        }

        /// <summary>
        /// Runs for a device loaded from storage. It attaches the change handler to every current
        /// input, then watches the collection so later additions are hooked and removals unhooked,
        /// with each raising UpdatedService. A device created through AfterConstruction gets these
        /// hooks only when it is next loaded.
        /// </summary>
        protected override void OnLoaded()
        {
            // Reading Vhodi here loads the collection before the handlers are attached.
            this.Vhodi.ForEach(this.SubscribeOnVhodChanged);

            this.Vhodi.CollectionChanged += (s, e) => 
            {
                var changedVhod = e.ChangedObject as VhodXPO;
                switch (e.CollectionChangedType)
                {
                    case XPCollectionChangedType.AfterAdd:               
                        // SubscribeOnVhodChanged removes any existing handler first, so an input
                        // that was already hooked is not subscribed twice.
                        this.SubscribeOnVhodChanged(changedVhod);
                        this.UpdatedService = true;
                        break;
                    case XPCollectionChangedType.AfterRemove:
                        // Detaches directly, so a removed input no longer raises UpdatedService on
                        // this device.
                        changedVhod.Changed -= this.OnVhodChanged;
                        this.UpdatedService = true;
                        break;
                }
            };

            base.OnLoaded();
        }

        /// <summary>
        /// For a device that already has a key (Oid not -1), reads the stored copy through a
        /// separate unit of work. If that copy is marked deleted while this one is not, this object
        /// is deleted too, so the save carries the deletion instead of keeping the record. It then
        /// stamps the update times.
        /// </summary>
        protected override void OnSaving()
        {
            if (this.Oid != -1)
            {
                using (var uow = new TimexUnitOfWork())
                {
                    var storedDevice = uow.GetObjectByKey<Device1XPO>(this.Oid);
                    if (storedDevice != null && storedDevice.IsDeleted && !this.IsDeleted)
                    {
                        this.Delete();
                    }
                }
            }

            this.SetChangingTime();
        }

        private void OnVhodChanged(object sender, ObjectChangeEventArgs objectChangeEventArgs)
        {
            // Only property changes to Device, Index or TipVhoda count; other input edits and
            // other change reasons are ignored.
            var watchingVhodPropertyNames = new List<string> { "Device", "Index", "TipVhoda" };
            if (objectChangeEventArgs.Reason == ObjectChangeReason.PropertyChanged && watchingVhodPropertyNames.Contains(objectChangeEventArgs.PropertyName))
            {
                this.UpdatedService = true;
            }
        }

        /// <summary>
        /// Turns each raised flag into a server UTC timestamp and clears it. For example, changing
        /// Service and then saving sets TimeForServiceUpdate to server now and resets
        /// updatedService. Fields are cleared directly because the property setters drop writes
        /// while saving.
        /// </summary>
        private void SetChangingTime()
        {
            if (this.UpdatedUI)
            {
                this.TimeForUIPropertiesUpdate = MsSqlWithTimeStampProvider.GetServerUTCNow();
                this.updatedUI = false;
            }

            if (this.UpdatedService)
            {
                this.TimeForServiceUpdate = MsSqlWithTimeStampProvider.GetServerUTCNow();
                this.updatedService = false;
            }
        }

        /// <summary>
        /// Removing before adding keeps exactly one subscription per input, even if called more
        /// than once for the same input; removing a handler that is not attached does nothing.
        /// </summary>
        private void SubscribeOnVhodChanged(XPBaseObject vhod)
        {
            vhod.Changed -= this.OnVhodChanged;
            vhod.Changed += this.OnVhodChanged;
        }
    }
}
