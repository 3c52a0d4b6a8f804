/*
 * Models a ZKSoftware terminal persisted by XPO, with its behavior driven by its TypeInfo model
 * record. Init builds the registration points that the model declares and sets secondary-reader
 * modes. Sources gathers registration points, access points and their secondary readers, and the
 * GetDefault methods give per-model starting values. GetEmpsForTerminal narrows the base employee
 * list to those the terminal can identify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;
using DevExpress.Xpo;
namespace TallaRen.Timex2.Shared.XPO.Source.Devices.ZKSoftware {
    public sealed class ZKDevice1XPO : Device1XPO {
        public override string DescriptionV {
            get {
                return TypeInfo.Name;
            }
        }
        /// <summary>
        /// Per-model name length cap: 14 for ZK_TFT, 8 for ZK_BW, and Int32.MaxValue, meaning no
        /// cap, for any other SDK type.
        /// </summary>
        public int MaxFioLength {
            get
            {
                switch (TypeInfo.SDKType)
                {
                    case DeviceTypeInfo1XPO.SDKEType.ZK_TFT:
                        return 14;
                    case DeviceTypeInfo1XPO.SDKEType.ZK_BW:
                        return 8;
                }
                return Int32.MaxValue;
            }
        }

        public override int UptimeTimeout
        {
            get { return 90; }
        }

        public ZKDevice1XPO(Session session) : base(session) {
        }
        public override void AfterConstruction()
        {
            // Runs after the base defaults, so these connection values replace any the base set.
            base.AfterConstruction();
            IP = "192.168.1.201";
            Port = 4370;
            ComPort = 1;
            BaudRate = BaudRate.E38400;
        }

        [Association("ZKDevice1-ZKTochkaRegistracii"), Aggregated]
        public XPCollection<ZKTochkaRegistraciiXPO> ZKTochkiRegistracii {
            get { return GetCollection<ZKTochkaRegistraciiXPO>("ZKTochkiRegistracii"); }
        }

        public override bool CanUseInRealtime
        {
            get
            {
                // Only Ethernet connections qualify, and even then the four listed models are
                // excluded before the base check applies. A serial connection gives false whatever
                // the model.
                if (ActiveConnectionType == DeviceConnectionType.Ethernet)
                {
                    return !TypeInfo.Is(DeviceTypeInfo1XPO.eNames.F10, DeviceTypeInfo1XPO.eNames.F10__ID, DeviceTypeInfo1XPO.eNames.SF101__ID, DeviceTypeInfo1XPO.eNames.F11__ID) && base.CanUseInRealtime;
                }
                return false;
            }
        }

        public override IEnumerable<TochkaRegistraciiXPO> GetTochkiRegistracii() {
            return ZKTochkiRegistracii;
        }
        public override void Init() {
            base.Init();
            // Adds one point per declared count, with a zero-based InOutCode and a one-based name
            // suffix. For a device named Gate with a count of 2, this adds Gate F1 with code 0 and
            // Gate F2 with code 1.
            for (int i = 0; i < TypeInfo.FTochekRegistracii; i++) {
                this.ZKTochkiRegistracii.Add(new ZKTochkaRegistraciiXPO(Session)
                {
                    InOutCode = i,
                    Name = String.Format("{0} F{1}", Name, i + 1)
                });
            }
            if (TypeInfo.PdDopSchitivatelWorkMode)
            {
                this.PunktiDostupa.ForEach(item => item.DopSchitivatel1.RejimRaboti = GetDefaultRejimRaboti());
            }
        }
        public override List<SourceXPO> Sources() {
            var result = new List<SourceXPO>();
            result.AddRange(GetTochkiRegistracii());
            result.AddRange(PunktiDostupa);
            // Secondary readers follow the access points, and access points without one are
            // skipped.
            result.AddRange(this.PunktiDostupa.Where(item => item.DopSchitivatel1 != null).Select(item => item.DopSchitivatel1));
            return result;
        }

        public ZKLPP GetDefaultRejimRaboti()
        {
            // GetDefaultNapravlenie below uses the same test: a model without secondary-reader
            // work mode, or an ST_CT880EM, gets None.
            if (!TypeInfo.PdDopSchitivatelWorkMode || TypeInfo.Is(DeviceTypeInfo1XPO.eNames.ST_CT880EM))
            {
                return ZKLPP.None;
            }
            return ZKLPP.NoAndSave;
        }

        public Napravlenie GetDefaultNapravlenie()
        {
            if (!TypeInfo.PdDopSchitivatelWorkMode || TypeInfo.Is(DeviceTypeInfo1XPO.eNames.ST_CT880EM))
            {
                return Napravlenie.None;
            }
            return Napravlenie.Out;
        }

        public ERejimIdentifikacii GetDefaultRejimIdentifikacii()
        {
            if (TypeInfo.Is(DeviceTypeInfo1XPO.eNames.ST_FR020EM__ведомый))
            {
                return ERejimIdentifikacii.FPOrRF;
            }
            return ERejimIdentifikacii.FPOrPWOrRF;
        }

        public override List<EmployerXPO> GetEmpsForTerminal()
        {
            // Unlike the Sagem filter, an employee with only a fingerprint entry counts too, but
            // only if that entry's AlgoVersion matches this device's.
            var emps = (from emp in new XPQuery<EmployerXPO>(Session)
                    let fingerprintsExists = emp.FingerPrints.Any(item => item.IsFingerPrint && item.AlgoVersion == AlgoVersion)
                    where emp.CardNumber != 0 || !string.IsNullOrEmpty(emp.Password) || fingerprintsExists
                    select emp);
            // Intersect keeps the base list's order and drops repeats as well as any employee the
            // query did not return.
            return base.GetEmpsForTerminal().Intersect(emps).ToList();
        }
    }
}
