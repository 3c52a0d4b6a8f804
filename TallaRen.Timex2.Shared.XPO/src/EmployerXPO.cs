/*
 * Defines the persistent XPO employee entity and a Gender enum. The entity holds personal data,
 * card and access settings, schedules, absences, fingerprints and reader-specific child records.
 * Setters that call the private Updated property raise OnChanged while the object is neither
 * loading nor saving. On save, SetChangingTime copies that flag into TimeForUpdate as server UTC
 * time and then clears it. AfterConstruction builds the child objects, draws a free Pin and Sagem
 * ID through SetNextFreeKeys and seeds 20 empty fingerprint records. Date-based helpers pick the
 * schedule or absence that covers a day, and static reflection helpers list the properties that
 * carry DXDisplayName attributes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.Interfaces;
using TallaRen.Timex2.Shared.XPO.Events.WorktimeEvents;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using JetBrains.Annotations;

namespace TallaRen.Timex2.Shared.XPO
{
    public enum Gender
    {
        /// <summary>
        /// None is 0, so it is also the value of an unset gender field; AfterConstruction assigns
        /// it explicitly as well.
        /// </summary>
        None = 0,
        Male,
        Female
    }

    /// <summary>
    /// Implements IBigPropertyContain through IsBigPropertyLoaded. Reading the delayed image
    /// properties sets that flag, and OnLoading resets it.
    /// </summary>
    public sealed class EmployerXPO : XPObject, IBigPropertyContain
    {
        #region Поля
        /// <summary>
        /// Holder for the delayed TimeForUpdate value. It is filled on first access rather than
        /// with the rest of the row.
        /// </summary>
        private readonly XPDelayedProperty timeForUpdate = new XPDelayedProperty();
        private Int32 additionalCardNumber;
        private String address;
        private String birthdayPlace;
        private uint cardNumber;
        private DateTime? cardValidEndDate;
        private DateTime? cardValidStartDate;
        private String comment;
        private CompanyXPO company;
        private String customField1;
        private String customField2;
        private String customField3;
        private String customField4;
        private String customField5;
        private String customField6;
        private DateTime? denRojdeniya;
        private GrafikRabotiXPO grafik;
        private PostXPO doljnost;
        private DriverLicenseXPO driverLicense;
        private String email;
        private Gender gender;
        private GruppaKontrolnixTochekXPO gruppaKontrolnixTochek;
        private HirschEmpProperties hirschProps;
        private String homePhone;
        private String integrationID;
        private String lastName;
        private LenelEmpProperties lenelProps;
        private string midName;
        private String mobilePhone;
        private string name;
        private String nationality;
        private RabochayaOblastXPO oblastDostupa;
        private DepartmentXPO otdel;
        private PassportXPO passport;
        private String password;
        private Int32 pin;
        private DateTime? prinyatNaRabotu;
        private DevicePrivileges privilege;
        private SagemGruppaDostupaXPO sagemGruppaDostupa;
        private SagemEmpProperties sagemProps;
        private String tableNumber;
        /// <summary>
        /// Backing field of Updated. AfterConstruction and SetChangingTime write it directly, so
        /// they bypass the setter's guard and its OnChanged call.
        /// </summary>
        private bool updated;
        private UrovenDostupaXPO urovenDostupa;
        private DateTime? uvolen;
        private String workPhone;
        #endregion

        public EmployerXPO([NotNull] Session session)
            : base(session)
        {
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "AdditionalCard")]
        public Int32 AdditionalCardNumber { get { return additionalCardNumber; } set { SetPropertyValue("AdditionalCardNumber", ref additionalCardNumber, value); } }

        /// <summary>
        /// Plain setters like this one only call SetPropertyValue and never touch Updated, so
        /// changing only such fields does not refresh TimeForUpdate on the next save.
        /// </summary>
        [DXDisplayName(typeof(EmployerXPO), "Timex", "Address")]
        public String Address { get { return address; } set { SetPropertyValue("Address", ref address, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "BirthdayPlace")]
        public String BirthdayPlace { get { return birthdayPlace; } set { SetPropertyValue("BirthdayPlace", ref birthdayPlace, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "MainCard")]
        public uint CardNumber
        {
            get { return cardNumber; }
            set
            {
                // The early return keeps an unchanged value from marking Updated. The same
                // check-then-set-then-Updated pattern repeats in the other tracked setters.
                if (CardNumber == value)
                    return;
                SetPropertyValue("CardNumber", ref cardNumber, value);
                Updated = true;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "CardValidEnd")]
        public DateTime? CardValidEndDate
        {
            get { return cardValidEndDate; }
            set
            {
                if (cardValidEndDate == value)
                    return;
                SetPropertyValue("CardValidEndDate", ref cardValidEndDate, value);
                Updated = true;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "CardValidBegin")]
        public DateTime? CardValidStartDate
        {
            get { return cardValidStartDate; }
            set
            {
                if (cardValidStartDate == value)
                    return;
                SetPropertyValue("CardValidStartDate", ref cardValidStartDate, value);
                Updated = true;
            }
        }

        /// <summary>
        /// Many-to-many or one-to-many association collection with no backing field; GetCollection
        /// creates and caches it on first access.
        /// </summary>
        [Association("Categories-Emploee")]
        public XPCollection<CategoryXPO> Categories { get { return GetCollection<CategoryXPO>("Categories"); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "Comment")]
        [DbType("NTEXT")]
        public String Comment { get { return comment; } set { SetPropertyValue("Comment", ref comment, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "Company")]
        public CompanyXPO Company
        {
            get { return company; }
            set
            {
                if (ReferenceEquals(company, value))
                    return;
                // Runs only for changes made by code, not while XPO fills or persists the object.
                // If the current Otdel belongs to another company, it is cleared first, so
                // department and company stay consistent. Example: Otdel under company A, Company
                // set to B gives Otdel null and sets Updated twice; setting A while Otdel is
                // already under A keeps Otdel.
                if (!IsLoading && !IsSaving && Otdel != null)
                {
                    if (!ReferenceEquals(Otdel.Company, value))
                    {
                        Otdel = null;
                    }
                }
                SetPropertyValue("Company", ref company, value);
                Updated = true;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "CurrentGrafik")]
        [NonPersistent]
        public GrafikSDatoyNachalaXPO CurrentGrafik
        {
            get
            {
                // The Count check only skips the query for an empty collection, since
                // LastOrDefault would give null anyway. Entries are sorted by BeginningDate, and
                // those starting later than today are dropped. The last remaining entry is the one
                // most recently started. Example: starts on days 10, 60 and 150, with today day
                // 100, yields the day-60 entry.
                if (GrafikiSDatoyNachala.Count != 0)
                {
                    return
                        GrafikiSDatoyNachala.OrderBy(graf => graf.BeginningDate).Where(g => g.BeginningDate <= DateTime.Today).
                            LastOrDefault();
                }
                return null;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "CustomField1")]
        public String CustomField1 { get { return customField1; } set { SetPropertyValue("CustomField1", ref customField1, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "CustomField2")]
        public String CustomField2 { get { return customField2; } set { SetPropertyValue("CustomField2", ref customField2, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "CustomField3")]
        public String CustomField3 { get { return customField3; } set { SetPropertyValue("CustomField3", ref customField3, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "CustomField4")]
        public String CustomField4 { get { return customField4; } set { SetPropertyValue("CustomField4", ref customField4, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "CustomField5")]
        public String CustomField5 { get { return customField5; } set { SetPropertyValue("CustomField5", ref customField5, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "CustomField6")]
        public String CustomField6 { get { return customField6; } set { SetPropertyValue("CustomField6", ref customField6, value); } }

        /// <summary>
        /// Holder for the delayed CustomPicture1 image, loaded only when the property is read.
        /// </summary>
        private readonly XPDelayedProperty customPicture1 = new XPDelayedProperty();

        /// <summary>
        /// ImageValueConverter turns the Image into a storable value. The setter has no equality
        /// check, so every assignment, even of the same image, marks Updated.
        /// </summary>
        [ValueConverter(typeof(ImageValueConverter))]
        [DXDisplayName(typeof(EmployerXPO), "Timex", "GraficField1")]
        [Delayed("customPicture1", "CustomPicture1")]
        public Image CustomPicture1
        {
            get
            {
                Image image = (Image)(customPicture1.Value);
                if (image != null)
                {
                    // Signals through IBigPropertyContain that a large value is now in memory; a
                    // null image leaves the flag untouched.
                    IsBigPropertyLoaded = true;
                }
                return image;
            }
            set
            {
                customPicture1.Value = value;
                Updated = true;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "DenRojdeniya")]
        public DateTime? DenRojdeniya { get { return denRojdeniya; } set { SetPropertyValue("DenRojdeniya", ref denRojdeniya, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "Doljnost")]
        public PostXPO Doljnost
        {
            get { return doljnost; }
            set
            {
                if (ReferenceEquals(Doljnost, value))
                    return;
                SetPropertyValue("Doljnost", ref doljnost, value);
                Updated = true;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "DriverLicense")]
        [Aggregated]
        public DriverLicenseXPO DriverLicense { get { return driverLicense; } set { SetPropertyValue("DriverLicense", ref driverLicense, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "Email")]
        public String Email { get { return email; } set { SetPropertyValue("Email", ref email, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "FIO")]
        [NonPersistent]
        public String FIO { get { return string.Format("{0} {1} {2}", LastName, Name, MidName); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "FamiliyaPlusIniciali")]
        [NonPersistent]
        public String FamiliyaPlusIniciali
        {
            get
            {
                // Builds the last name plus initials. Example: "Smith", "John", "Paul" gives
                // "Smith J.P.". With an empty last name the result starts with a space, which
                // TrimStart removes, giving "J.P.". The middle initial is added only when a first
                // name exists.
                string result = !string.IsNullOrEmpty(LastName) ? LastName : string.Empty;
                if (!string.IsNullOrEmpty(Name))
                {
                    result += string.Format(" {0}.", Name.First());
                    if (!string.IsNullOrEmpty(MidName))
                    {
                        result += string.Format("{0}.", MidName.First());
                    }
                }
                return result.TrimStart();
            }
        }

        [Association("EmployerXPO-FingerPrint")]
        [DXDisplayName(typeof(EmployerXPO), "Timex", "FingerPrintsFull")]
        public XPCollection<FingerPrintXPO> FingerPrints { get { return GetCollection<FingerPrintXPO>("FingerPrints"); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "Gender")]
        public Gender Gender { get { return gender; } set { SetPropertyValue("Gender", ref gender, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "GrafikRaboti")]
        [Obsolete]
        public GrafikRabotiXPO Grafik
        {
            get { return grafik; }
            set
            {
                if (ReferenceEquals(Grafik, value))
                    return;
                SetPropertyValue("Grafik", ref grafik, value);
                Updated = true;
            }
        }

        [Association("Emp-GrafikiSDatoyNachala")]
        [Aggregated]
        public XPCollection<GrafikSDatoyNachalaXPO> GrafikiSDatoyNachala { get { return GetCollection<GrafikSDatoyNachalaXPO>("GrafikiSDatoyNachala"); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "GruppaKontrolnixTochek")]
        public GruppaKontrolnixTochekXPO GruppaKontrolnixTochek { get { return gruppaKontrolnixTochek; } set { SetPropertyValue("GruppaKontrolnixTochek", ref gruppaKontrolnixTochek, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "HasFingerPrints")]
        [NonPersistent]
        public bool HasAnyFingerPrints { get { return FingerPrints.Any(fp => fp.IsFingerPrint); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "HasCode")]
        [NonPersistent]
        public bool HasPassword { get { return !string.IsNullOrEmpty(Password); } }

        /// <summary>
        /// Has no DXDisplayName attribute, so the reflection helpers skip it, like the other
        /// reader-specific child records.
        /// </summary>
        public HirschEmpProperties HirschProps { get { return hirschProps; } set { SetPropertyValue("HirschProps", ref hirschProps, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "PhoneHome")]
        public String HomePhone { get { return homePhone; } set { SetPropertyValue("HomePhone", ref homePhone, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "IntegrationID")]
        public String IntegrationID
        {
            get { return integrationID; }
            set
            {
                // Ordinal comparison treats two nulls as equal and null versus any string as
                // different, so only a real change marks Updated.
                if (String.CompareOrdinal(integrationID, value) == 0)
                    return;
                SetPropertyValue("IntegrationID", ref integrationID, value);
                Updated = true;
            }
        }

        [NonPersistent]
        public bool IsCurrentGrafikExists { get { return CurrentGrafik != null && CurrentGrafik.Grafik != null; } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "LastName")]
        public String LastName
        {
            get { return lastName; }
            set
            {
                if (LastName == value)
                    return;
                SetPropertyValue("LastName", ref lastName, value);
                Updated = true;
            }
        }

        public LenelEmpProperties LenelProps { get { return lenelProps; } set { SetPropertyValue("LenelProps", ref lenelProps, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "MidName")]
        public String MidName
        {
            get { return midName; }

            set
            {
                if (MidName == value)
                    return;
                SetPropertyValue("MidName", ref midName, value);
                Updated = true;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "PhoneMobile")]
        public String MobilePhone { get { return mobilePhone; } set { SetPropertyValue("MobilePhone", ref mobilePhone, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "FirstName")]
        public String Name
        {
            get { return name; }
            set
            {
                if (Name == value)
                    return;
                SetPropertyValue("Name", ref name, value);
                Updated = true;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "Nationality")]
        public String Nationality { get { return nationality; } set { SetPropertyValue("Nationality", ref nationality, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "RabochayaOblast")]
        public RabochayaOblastXPO OblastDostupa
        {
            get
            {
                return oblastDostupa;
            }
            set
            {
                if (ReferenceEquals(OblastDostupa, value))
                    return;
                SetPropertyValue("OblastDostupa", ref oblastDostupa, value);
                Updated = true;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "Otdel")]
        public DepartmentXPO Otdel
        {
            get { return otdel; }
            set
            {
                if (ReferenceEquals(otdel, value))
                    return;
                SetPropertyValue("Otdel", ref otdel, value);
                Updated = true;
            }
        }

        [Association("Emp-Otsutstviya")]
        public XPCollection<OtsutstvieXPO> Otsutstviya { get { return GetCollection<OtsutstvieXPO>("Otsutstviya"); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "Passport")]
        [Aggregated]
        public PassportXPO Passport { get { return passport; } set { SetPropertyValue("Passport", ref passport, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "Password")]
        public String Password
        {
            get { return password; }
            set
            {
                if (Password == value)
                    return;
                SetPropertyValue("Password", ref password, value);
                Updated = true;
            }
        }

        /// <summary>
        /// Holder for the delayed Photo image, loaded only when the property is read.
        /// </summary>
        private readonly XPDelayedProperty photo = new XPDelayedProperty();

        [ValueConverter(typeof(ImageValueConverter))]
        [DXDisplayName(typeof(EmployerXPO), "Timex", "Photo")]
        [Delayed("photo", "Photo")]
        public Image Photo
        {
            get
            {
                Image image = (Image)(photo.Value);
                if (image != null)
                {
                    IsBigPropertyLoaded = true;
                }
                return image;
            }
            set
            {
                // Comparing through the getter first loads the stored image and may set
                // IsBigPropertyLoaded. The comparison is by reference, so an identical picture in
                // a new Image object still counts as a change.
                if (Photo == value)
                    return;
                photo.Value = value;
                Updated = true;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "Pin")]
        public Int32 Pin
        {
            get { return pin; }
            set
            {
                if (Pin == value)
                    return;
                SetPropertyValue("Pin", ref pin, value);
                Updated = true;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "Prinyat")]
        public DateTime? PrinyatNaRabotu
        {
            get { return prinyatNaRabotu; }
            set
            {
                if (PrinyatNaRabotu == value)
                    return;
                SetPropertyValue("PrinyatNaRabotu", ref prinyatNaRabotu, value);
                Updated = true;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "DostupKKontrolleru")]
        public DevicePrivileges Privilege
        {
            get { return privilege; }
            set
            {
                if (Privilege == value)
                    return;
                SetPropertyValue("Privilege", ref privilege, value);
                Updated = true;
            }
        }

        public SagemGruppaDostupaXPO SagemGruppaDostupa { get { return sagemGruppaDostupa; } set { SetPropertyValue("SagemGruppaDostupa", ref sagemGruppaDostupa, value); } }

        [Aggregated]
        public SagemEmpProperties SagemProps { get { return sagemProps; } set { SetPropertyValue("SagemProps", ref sagemProps, value); } }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "TableNumber")]
        public String TableNumber
        {
            get { return tableNumber; }

            set
            {
                if (TableNumber == value)
                    return;
                SetPropertyValue("TableNumber", ref tableNumber, value);
                Updated = true;
            }
        }

        /// <summary>
        /// Delayed in group "Update". The true argument makes XPO write the column only when the
        /// value was modified. The getter unboxes to DateTime, so the holder needs a value, which
        /// AfterConstruction or the database supplies.
        /// </summary>
        [Delayed("timeForUpdate", "Update", true)]
        public DateTime TimeForUpdate
        {
            get
            {
                return (DateTime)timeForUpdate.Value;
            }
            set
            {
                timeForUpdate.Value = value;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "DostupUroven")]
        public UrovenDostupaXPO UrovenDostupa
        {
            get { return urovenDostupa; }
            set
            {
                if (ReferenceEquals(UrovenDostupa, value))
                    return;
                SetPropertyValue("UrovenDostupa", ref urovenDostupa, value);
                Updated = true;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "Uvolen")]
        public DateTime? Uvolen
        {
            get { return uvolen; }
            set
            {
                if (Uvolen == value)
                    return;
                SetPropertyValue("Uvolen", ref uvolen, value);
                Updated = true;
            }
        }

        [DXDisplayName(typeof(EmployerXPO), "Timex", "PhoneWork")]
        public String WorkPhone { get { return workPhone; } set { SetPropertyValue("WorkPhone", ref workPhone, value); } }

        /// <summary>
        /// Shared static list; it is mutable and visible to every caller.
        /// </summary>
        public static readonly List<string> PrivilegeNames = new List<string>
        {
            "User",
            "Registrator",
            "Manager",
            "Supervisor"
        };

        #region IBigPropertyContain Members

        /// <summary>
        /// Internal setter: only this assembly, mainly the image getters and OnLoading, changes the
        /// flag.
        /// </summary>
        [NonPersistent]
        public bool IsBigPropertyLoaded
        {
            get;
            internal set;
        }

        #endregion

        /// <summary>
        /// Not mapped to a column; it only tracks whether TimeForUpdate must be refreshed at the
        /// next save.
        /// </summary>
        [NonPersistent]
        private bool Updated
        {
            get { return updated; }
            set
            {
                // Skipped while XPO loads or saves, so reading from the database or the save
                // itself never marks the employee as changed.
                if (IsSaving || IsLoading)
                    return;
                updated = value;
                // Tells XPO the object is modified, so it is included in the next commit even when
                // only delayed values changed.
                OnChanged();
            }
        }

        public static List<Tuple<System.Reflection.PropertyInfo, string>> GetDxDisplayNamePropertiesAndNames()
        {
            // Names of properties dropped from the display-name list, even though some of them
            // carry DXDisplayName.
            var exceptList = new List<string>
                             {
                                 "FingerPrints",
                                 "FamiliyaPlusIniciali",
                                 "FIO",
                                 "LastName",
                                 "MidName",
                                 "Name",
                                 "Password",
                                 "AdditionalCardNumber",
                                 "Grafik"
                             };
            // Walks the public properties by reflection and keeps those with a
            // DXDisplayNameAttribute that are not in exceptList. Each kept property is paired with
            // its DisplayName; properties without the attribute never appear.
            return typeof(EmployerXPO).GetProperties().Where(prop => Attribute.GetCustomAttribute(prop, typeof(DXDisplayNameAttribute)) != null && !exceptList.Contains(prop.Name)).
                Select(item => new Tuple<System.Reflection.PropertyInfo, string>(item, ((DXDisplayNameAttribute)Attribute.GetCustomAttribute(item, typeof(DXDisplayNameAttribute))).DisplayName)).ToList();
        }

        public static List<Tuple<string, string>> GetNonImagePropsDisplayNames()
        {
            // Removes Image-typed entries such as Photo and CustomPicture1. Each remaining entry
            // becomes a pair of property name and display name.
            return GetDxDisplayNamePropertiesAndNames().Where(item => item.Item1.PropertyType != typeof(Image)).Select(item => new Tuple<string, string>(item.Item1.Name, item.Item2)).ToList();
        }

        public override void AfterConstruction()
        {
            // XPO calls this only for newly created objects, not for loaded ones. SagemProps must
            // be created before SetNextFreeKeys, because both the freeness test and the assignment
            // read SagemProps.ID.
            base.AfterConstruction();
            LenelProps = new LenelEmpProperties(Session);
            HirschProps = new HirschEmpProperties(Session);
            SagemProps = new SagemEmpProperties(Session);
            Passport = new PassportXPO(Session);
            DriverLicense = new DriverLicenseXPO(Session);
            // New cards start valid from the current local time. Going through the setter also
            // marks Updated.
            CardValidStartDate = DateTime.Now;
            // Stores DateTime.MinValue as the initial stamp, so reading TimeForUpdate before the
            // first save still unboxes a DateTime.
            TimeForUpdate = new DateTime();
            SetNextFreeKeys(true, true);
            Gender = Gender.None;

            // Adds 20 fingerprint records to the association; see CreateEmptyFingerPrints.
            CreateEmptyFingerPrints();
            // Set directly so the first save stamps TimeForUpdate even though the setters above
            // already raised OnChanged.
            updated = true;
        }

        public bool EweNePrinyat(DateTime date)
        {
            // Returns false when no hire date is set. Otherwise the comparison is exact, including
            // time of day, and a date equal to the hire moment counts as hired.
            return PrinyatNaRabotu.HasValue && date < PrinyatNaRabotu.Value;
        }

        public GrafikRabotiXPO GetGrafik(DateTime date)
        {
            // Same selection as CurrentGrafik, but for any date. OrderBy is stable, so among
            // entries with equal BeginningDate the last in collection order wins. The method
            // returns null if no entry has started or if the chosen entry has no schedule.
            var terms = GrafikiSDatoyNachala.OrderBy(graf => graf.BeginningDate).Where(graf => graf.BeginningDate <= date);
            var grafikPovtra = terms.LastOrDefault();
            return grafikPovtra == null ? null : grafikPovtra.Grafik;
        }

        public OtsutstvieXPO GetOtsutstvieByData(DateTime date)
        {
            // Begin and End are cut to their days, and date is compared as given. The first
            // matching absence in collection order is returned, or null if none covers the date.
            return Otsutstviya.Where(otsut => otsut.Begin.Date <= date && date <= otsut.End.Date).FirstOrDefault();
        }

        public WorktimeEvent1XPO.EEventType GetWorktimeEventType(TochkaRegistraciiXPO tochkaRegistraciiXPO)
        {
            // Starts from Pass and ORs flags onto it. Example: a point that is an entry point of
            // the area and also in the control-point group gives Pass|Enter|ControlPoint. Without
            // an area or group, Pass stays alone.
            var result = WorktimeEvent1XPO.EEventType.Pass;
            if (OblastDostupa != null)
            {
                if (oblastDostupa.IsTochkaVxoda(tochkaRegistraciiXPO))
                    result |= WorktimeEvent1XPO.EEventType.Enter;
                if (oblastDostupa.IsTochkaVixoda(tochkaRegistraciiXPO))
                    result |= WorktimeEvent1XPO.EEventType.Exit;
            }
            // The control point must match by reference, so it has to be the same loaded
            // TochkaRegistraciiXPO instance, not just an equal record.
            if (this.GruppaKontrolnixTochek != null && GruppaKontrolnixTochek.KontolnieTochki.Any(tochka => ReferenceEquals(tochka.TochkaRegistracii, tochkaRegistraciiXPO)))
                result |= WorktimeEvent1XPO.EEventType.ControlPoint;
            return result;
        }

        public override String ToString()
        {
            return FIO;
        }

        public bool UjeUvolen(DateTime date)
        {
            // Returns false when no dismissal date is set. The dismissal moment itself already
            // counts as dismissed.
            return Uvolen.HasValue && date >= Uvolen.Value;
        }

        protected override void OnDeleting()
        {
            // Marks the object so SetChangingTime stamps TimeForUpdate if OnSaving runs for the
            // deleted object.
            Updated = true;
        }

        protected override void OnLoading()
        {
            // Clears the flag before the base loading logic, so a reloaded object reports large
            // values as not loaded until an image getter reads them again.
            IsBigPropertyLoaded = false;
            base.OnLoading();
        }

        protected override void OnSaving()
        {
            // Stamps TimeForUpdate only when something marked Updated since the last save.
            SetChangingTime();
        }

        private void CreateEmptyFingerPrints()
        {
            // Creates one empty record per pair of algorithm version and index: versions New_ZK
            // and ZK10 times indexes 0 to 9 gives 20 records. Each record is added to
            // FingerPrints, so it saves with the employee.
            new[] { FingerPrintXPO.EType.New_ZK, FingerPrintXPO.EType.ZK10 }.ForEach(algoVersion => Enumerable.Range(0, 10).Select(index => new FingerPrintXPO(Session) { Index = index, AlgoVersion = algoVersion }).ForEach(item => FingerPrints.Add(item)));
        }

        private void SetChangingTime()
        {
            if (!Updated)
                return;
            // Uses the database server's UTC clock, so stamps from different clients compare on
            // one time base.
            TimeForUpdate = MsSqlWithTimeStampProvider.GetServerUTCNow();
            // Clears the field directly; the Updated setter would also call OnChanged and is
            // ignored while saving.
            updated = false;
        }

        public void SetNextFreeKeys(bool setPin, bool setSagemID)
        {
            // True when no employee pending save in this session, including this one, already
            // holds the key. A null key value never blocks a candidate.
            Func<int, Func<EmployerXPO, long?>, bool> isFreeInObjectsToSave = (key, keyOf) => Session.GetObjectsToSave().OfType<EmployerXPO>().All(emp => keyOf(emp) != key || !keyOf(emp).HasValue);
            // Appends the candidate number to the count query and runs it; a count of zero means
            // no stored row uses the key.
            Func<int, string, bool> isFreeInDatabase = (key, countQuery) => Convert.ToInt32(Session.ExecuteScalar(countQuery + key)) == 0;

            var isPinFree = new Func<int, bool>(inPin => isFreeInObjectsToSave(inPin, emp => emp.Pin) && isFreeInDatabase(inPin, "SELECT COUNT(*) FROM EmployerXPO WHERE Pin = "));
            var isSagemIdFree = new Func<int, bool>(inSagemId => isFreeInObjectsToSave(inSagemId, emp => emp.SagemProps.ID) && isFreeInDatabase(inSagemId, "SELECT COUNT(*) FROM SagemEmpProperties WHERE ID = "));

            // Each pass draws one candidate from PinXPO.GetNext and offers it first to Pin, then
            // to the Sagem ID. One candidate can fill both, so both keys may end up equal.
            // Example: if 17 is free as a Pin but taken as a Sagem ID, Pin becomes 17, and the
            // next candidate, 18, is tested only for the Sagem ID. The loop ends once both flags
            // are false.
            while (setPin || setSagemID)
            {
                var nextFreeKey = PinXPO.GetNext();
                if (setPin && isPinFree(nextFreeKey))
                {
                    Pin = nextFreeKey;
                    setPin = false;
                }

                if (setSagemID && isSagemIdFree(nextFreeKey))
                {
                    SagemProps.ID = nextFreeKey;
                    setSagemID = false;
                }
            }
        }
        #region Nested Classes

        /// <summary>
        /// Separate persistent record holding only an integer ID, referenced from HirschProps.
        /// </summary>
        public sealed class HirschEmpProperties : XPObject
        {
            public HirschEmpProperties(Session session)
                : base(session)
            {
            }
            private Int32 id;

            public Int32 ID { get { return id; } set { SetPropertyValue("ID", ref id, value); } }
        }

        /// <summary>
        /// Separate persistent record holding only an integer ID, referenced from LenelProps.
        /// </summary>
        public sealed class LenelEmpProperties : XPObject
        {
            public LenelEmpProperties(Session session)
                : base(session)
            {
            }
            private Int32 id;

            public Int32 ID { get { return id; } set { SetPropertyValue("ID", ref id, value); } }
        }

        /// <summary>
        /// Separate persistent record for Sagem data. ID is nullable, so a record without an
        /// assigned ID is distinguishable from ID 0. The two templates are delayed byte arrays read
        /// on demand.
        /// </summary>
        public sealed class SagemEmpProperties : XPObject
        {
            public SagemEmpProperties(Session session)
                : base(session)
            {
            }
            private long? id;

            /// <summary>
            /// No backing field: XPO keeps the delayed value itself and loads it from the database
            /// only when the getter runs.
            /// </summary>
            [Delayed]
            public Byte[] FirstFingerWablon
            {
                get
                {
                    return GetDelayedPropertyValue<Byte[]>("FirstFingerWablon");
                }
                set
                {
                    SetDelayedPropertyValue("FirstFingerWablon", value);
                }
            }

            /// <summary>
            /// Assigned by SetNextFreeKeys from the same sequence as the employee Pin, and checked
            /// against both the pending objects and the SagemEmpProperties table.
            /// </summary>
            public long? ID { get { return id; } set { SetPropertyValue("ID", ref id, value); } }

            [Delayed]
            public Byte[] SecondFingerWablon
            {
                get
                {
                    return GetDelayedPropertyValue<Byte[]>("SecondFingerWablon");
                }
                set
                {
                    SetDelayedPropertyValue("SecondFingerWablon", value);
                }
            }
        }
        #endregion
    }
}
