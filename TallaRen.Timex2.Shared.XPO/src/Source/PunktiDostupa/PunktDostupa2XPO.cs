/*
 * An access-point record derived from SourceXPO that ties a door number on a Device1XPO to lock,
 * alarm, identification and time-zone settings, and fills the SourceXPO display overrides from
 * that device and door. Most settings go through SetPropertyValue. The Vedomiy and DopSchitivatel1
 * setters also keep the back-reference on the other object in step whenever they are set outside
 * loading. A new object gets its SourceType from the shared SourceTypeXPO rows in
 * AfterConstruction. The static ConvertPolojDveriToPullZK turns a door-sensor kind into an integer
 * code.
 */
using Zalmefen.Data.Entities.Enums;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa
{
    public sealed class PunktDostupa2XPO : SourceXPO
    {
        public PunktDostupa2XPO(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        #region Properties

        /// <summary>
        /// Shows the device name, or an empty string when no device is assigned; ParentDeviceNameV
        /// below returns the same value.
        /// </summary>
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "Terminal")]
        public override string DescriptionV { get { return Device == null ? string.Empty : Device.Name; } }

        private TallaRen.Timex2.Shared.XPO.Source.Devices.Device1XPO device;
        /// <summary>
        /// XPO pairs this reference with the Device1XPO member that carries the same association
        /// name.
        /// </summary>
        [DevExpress.Xpo.Association("Device-PunktDostupa")]
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "Terminal")]
        public TallaRen.Timex2.Shared.XPO.Source.Devices.Device1XPO Device
        {
            get { return device; }
            set { SetPropertyValue("Device", ref device, value); }
        }

        private int door;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "Door")]
        public int Door
        {
            get { return door; }
            set { SetPropertyValue("Door", ref door, value); }
        }

        /// <summary>
        /// Combines the localized door word with the number, so Door = 2 gives that word, a space
        /// and 2.
        /// </summary>
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "DoorAddress")]
        public override string AddressDescriptionV { get { return string.Format("{0} {1}", TallaRen.Timex2.Shared.CommonClasses.ResManager.Door, this.Door); } }

        public override string ParentDeviceNameV { get { return Device == null ? string.Empty : Device.Name; } }

        /// <summary>
        /// Nullable, so an unset code is null rather than 0; KodDostupaPodPrinujdeniem below works
        /// the same way.
        /// </summary>
        private int? emergencyCode;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "EmergencyCode")]
        public int? EmergencyCode
        {
            get { return emergencyCode; }
            set { SetPropertyValue("EmergencyCode", ref emergencyCode, value); }
        }

        /// <summary>
        /// Derived with no field or setter: it is true exactly when FirstCardOpenDoorVremZona is
        /// set, and clearing that zone turns it off. Changing the zone raises a change only under
        /// the name FirstCardOpenDoorVremZona, not under this name.
        /// </summary>
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "FirstCardOpenDoor")]
        public bool FirstCardOpenDoor
        {
            get { return firstCardOpenDoorVremZona != null; }
        }

        private VremennayaZonaXPO firstCardOpenDoorVremZona;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "FirstCardOpenDoorVremZona")]
        public VremennayaZonaXPO FirstCardOpenDoorVremZona
        {
            get { return firstCardOpenDoorVremZona; }
            set { SetPropertyValue("FirstCardOpenDoorVremZona", ref firstCardOpenDoorVremZona, value); }
        }

        private int intervalSchitivaniyaKarti;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "IntervalSchitivaniyaKarti")]
        public int IntervalSchitivaniyaKarti
        {
            get { return intervalSchitivaniyaKarti; }
            set { SetPropertyValue("IntervalSchitivaniyaKarti", ref intervalSchitivaniyaKarti, value); }
        }

        private int? kodDostupaPodPrinujdeniem;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "KodDostupaPodPrinujdeniem")]
        public int? KodDostupaPodPrinujdeniem
        {
            get { return kodDostupaPodPrinujdeniem; }
            set { SetPropertyValue("KodDostupaPodPrinujdeniem", ref kodDostupaPodPrinujdeniem, value); }
        }

        private int obshiyVixodPoSchetchikuTrevog;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "KolTrevogDlyaActivTrevVixoda")]
        public int ObshiyVixodPoSchetchikuTrevog
        {
            get { return obshiyVixodPoSchetchikuTrevog; }
            set { SetPropertyValue("ObshiyVixodPoSchetchikuTrevog", ref obshiyVixodPoSchetchikuTrevog, value); }
        }

        private VremennayaZonaXPO rabotaDveriVoVremennoyZone;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "RabotaDveriVoVremennoyZone")]
        public VremennayaZonaXPO RabotaDveriVoVremennoyZone
        {
            get { return rabotaDveriVoVremennoyZone; }
            set { SetPropertyValue("RabotaDveriVoVremennoyZone", ref rabotaDveriVoVremennoyZone, value); }
        }

        private VremennayaZonaXPO razblokirovkaDveriPoVremennoyZone;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "RazblokirovkaDveriPoVremennoyZone")]
        public VremennayaZonaXPO RazblokirovkaDveriPoVremennoyZone
        {
            get { return razblokirovkaDveriPoVremennoyZone; }
            set { SetPropertyValue("RazblokirovkaDveriPoVremennoyZone", ref razblokirovkaDveriPoVremennoyZone, value); }
        }

        private ERejimIdentifikacii rejimIdentifikacii;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "RejimIdentifikacii")]
        public ERejimIdentifikacii RejimIdentifikacii
        {
            get { return rejimIdentifikacii; }
            set { SetPropertyValue("RejimIdentifikacii", ref rejimIdentifikacii, value); }
        }

        private PolojDveri tipDatchika;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "DatchikPolojeniyaDveri")]
        public PolojDveri TipDatchika
        {
            get { return tipDatchika; }
            set { SetPropertyValue("TipDatchika", ref tipDatchika, value); }
        }

        private int trevogaDverOstavlenaOtkritoyCherez;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "TrevogaOpenDoor")]
        public int TrevogaDverOstavlenaOtkritoyCherez
        {
            get { return trevogaDverOstavlenaOtkritoyCherez; }
            set { SetPropertyValue("TrevogaDverOstavlenaOtkritoyCherez", ref trevogaDverOstavlenaOtkritoyCherez, value); }
        }

        private int trevogniyVixodCherez;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "TrevogaVzloma")]
        public int TrevogniyVixodCherez
        {
            get { return trevogniyVixodCherez; }
            set { SetPropertyValue("TrevogniyVixodCherez", ref trevogniyVixodCherez, value); }
        }

        private TallaRen.Timex2.Shared.XPO.Source.Devices.Device1XPO vedomiy;
        public TallaRen.Timex2.Shared.XPO.Source.Devices.Device1XPO Vedomiy
        {
            get { return vedomiy; }
            // Handles its own change tracking instead of calling SetPropertyValue. The field is
            // written first. Unless XPO is loading, the previous device's VedushhiyPunkt is then
            // cleared, but only if it still points here, so a device already moved to another
            // point keeps that link. The new device's VedushhiyPunkt is then set to this point,
            // and OnChanged is raised last.
            set
            {
                if (object.ReferenceEquals(vedomiy, value))
                    return;
                TallaRen.Timex2.Shared.XPO.Source.Devices.Device1XPO prev = vedomiy;
                vedomiy = value;
                // During loading only the field is written; the back-references and OnChanged are
                // both skipped.
                if (IsLoading)
                    return;

                if (prev != null && object.ReferenceEquals(prev.VedushhiyPunkt, this))
                    prev.VedushhiyPunkt = null;

                if (vedomiy != null)
                    vedomiy.VedushhiyPunkt = this;

                OnChanged("Vedomiy");
            }
        }

        private DopSchituvatel1XPO dopSchitivatel1;
        /// <summary>
        /// Aggregated, so XPO saves and deletes this reader together with the access point.
        /// </summary>
        [DevExpress.Xpo.Aggregated()]
        public DopSchituvatel1XPO DopSchitivatel1
        {
            get { return dopSchitivatel1; }
            // Follows the same pattern as Vedomiy, with PunktDostupa as the back-reference. For
            // example, replacing reader Q with reader R on this point clears Q.PunktDostupa if it
            // still referred to this point, and then sets R.PunktDostupa to this point.
            set
            {
                if (object.ReferenceEquals(dopSchitivatel1, value))
                    return;

                DopSchituvatel1XPO prev = dopSchitivatel1;
                dopSchitivatel1 = value;
                if (IsLoading)
                    return;
                if (prev != null && object.ReferenceEquals(prev.PunktDostupa, this))
                    prev.PunktDostupa = null;
                if (dopSchitivatel1 != null)
                    dopSchitivatel1.PunktDostupa = this;
                OnChanged("DopSchitivatel1");
            }
        }

        /// <summary>
        /// Exposes Vedomiy through the SourceXPO override.
        /// </summary>
        public override TallaRen.Timex2.Shared.XPO.Source.Devices.Device1XPO VedomiyV { get { return Vedomiy; } }

        private int vremyaRazblokirovkiZamka;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "VremRazblokirovkiZamka")]
        public int VremyaRazblokirovkiZamka
        {
            get { return vremyaRazblokirovkiZamka; }
            set { SetPropertyValue("VremyaRazblokirovkiZamka", ref vremyaRazblokirovkiZamka, value); }
        }

        private bool zakrivatZamokPoDatchikuDveri;
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "ZakrivatZamokPoDatchikuDveri")]
        public bool ZakrivatZamokPoDatchikuDveri
        {
            get { return zakrivatZamokPoDatchikuDveri; }
            set { SetPropertyValue("ZakrivatZamokPoDatchikuDveri", ref zakrivatZamokPoDatchikuDveri, value); }
        }
        #endregion

        /// <summary>
        /// Aggregated like DopSchitivatel1, but typed as SourceXPO and set through plain
        /// SetPropertyValue, with no back-reference handling.
        /// </summary>
        [DevExpress.Xpo.Aggregated]
        public SourceXPO DopSchitivatel
        {
            get { return dopSchitivatel; }
            set { SetPropertyValue("DopSchitivatel", ref dopSchitivatel, value); }
        }

        #region Old Properties

        private SourceXPO dopSchitivatel;

        private ZKLPP rejimRaboti;
        /// <summary>
        /// Uses the same Rejim display key as ShluzXPO.ShluzMode.
        /// </summary>
        [System.ComponentModel.DXDisplayName(typeof(PunktDostupa2XPO), "Timex", "Rejim")]
        public ZKLPP RejimRaboti
        {
            get { return rejimRaboti; }
            set { SetPropertyValue("RejimRaboti", ref rejimRaboti, value); }
        }
        #endregion

        /// <summary>
        /// Maps NormalZamknutiy to 2, NormalRazomknutiy to 1, and every other PolojDveri value to
        /// 0. It is static, so it can convert a TipDatchika value without going through an
        /// instance.
        /// </summary>
        public static int ConvertPolojDveriToPullZK(PolojDveri polojDveri)
        {
            switch (polojDveri)
            {
                case PolojDveri.NormalZamknutiy:
                    return 2;
                case PolojDveri.NormalRazomknutiy:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// XPO calls this only for objects created in code, not for objects loaded from the
        /// database. The base call runs first so that the SourceXPO setup is done before the type
        /// is assigned. If no SourceTypeXPO row exists for PunktDostupa, FindType returns null and
        /// SourceType stays null.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            SourceType = SourceTypeXPO.FindType(Session, SourceTypeXPO.eType.PunktDostupa);
        }
    }
}
