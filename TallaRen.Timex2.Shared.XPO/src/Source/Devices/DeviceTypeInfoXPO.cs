/*
 * Persists one named record of boolean flags and integer counts, looked up by its Name. Every
 * property follows the same pattern: a private field plus a setter that routes through
 * SetPropertyValue, so the session tracks changes and saves them. FindType is the only query: it
 * finds a row whose Name equals the given text. ToString returns that Name, so lists and combo
 * boxes show it directly.
 */
using System;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;

namespace TallaRen.Timex2.Shared.XPO.Source.Devices
{
  /// <summary>
  /// Marked Obsolete, yet still a full persistent class; PullZKDeviceTypeInfoXPO derives from it
  /// and inherits all of these columns.
  /// </summary>
  [Obsolete]
  public class DeviceTypeInfoXPO : XPObject
  {
    /// <summary>
    /// Boolean fields start as false on a new object until a setter assigns them. They are not
    /// persisted themselves; the public read-write properties below are.
    /// </summary>
    private bool downloadData;
    private bool dvernoyZamok;
    private bool ethernet;
    private bool flushAllData;
    private bool gerkon;
    private bool golosovieSoobsheniya;
    private bool gruppiDostupa;
    private bool knopkaVihoda;
    /// <summary>
    /// Kod and Lico are plain ints; nothing here enforces uniqueness or a range, and FindType
    /// ignores them.
    /// </summary>
    private int kod;
    private bool kodRabot;
    private bool letoZima;
    private int lico;
    private bool localniyZpp;
    /// <summary>
    /// The limit fields default to 0 and accept any int, including negatives, with no validation in
    /// this class.
    /// </summary>
    private int maxCards;
    private int maxFuncButtons;
    private int maxOtpechatkov;
    private int maxRecords;
    private int maxUsers;
    /// <summary>
    /// Stays null until assigned; FindType matches against it and ToString returns it unchanged.
    /// </summary>
    private string name;
    private bool prazdniki;
    private int punktovDostupa;
    private bool removeAdmins;
    private bool restart;
    private bool rs232;
    private bool shutdown;
    private bool signalSmeni;
    private bool skud;
    private bool sms;
    private bool syncTime;
    private int tochekRegistracii;
    private bool trevojniyVihod;
    private bool uploadData;
    private bool usbClient;
    private bool usbHost;
    private bool vivodImeni;
    private bool vivodPhoto;
    private int vremennieZoni;
    private bool vvodOtpechatkovIzTimex;
    private bool webServer;
    private bool wiegandIn;
    private bool wiegandOut;
    private bool wifi;
    private bool zahvatPhoto;
    private bool zamok;

    /// <summary>
    /// Binds the object to the given session; that session loads, tracks and commits it.
    /// </summary>
    public DeviceTypeInfoXPO(Session session)
      : base(session)
    {
    }

    /// <summary>
    /// SetPropertyValue compares the new value with the field, stores it and raises change
    /// notification only when it differs. Assigning the current value again therefore leaves the
    /// object unchanged for the session.
    /// </summary>
    public bool DownloadData
    {
      get { return downloadData; }
      set { SetPropertyValue("DownloadData", ref downloadData, value); }
    }

    public bool DvernoyZamok
    {
      get { return dvernoyZamok; }
      set { SetPropertyValue("DvernoyZamok", ref dvernoyZamok, value); }
    }

    public bool Ethernet
    {
      get { return ethernet; }
      set { SetPropertyValue("Ethernet", ref ethernet, value); }
    }

    public bool FlushAllData
    {
      get { return flushAllData; }
      set { SetPropertyValue("FlushAllData", ref flushAllData, value); }
    }

    public bool Gerkon
    {
      get { return gerkon; }
      set { SetPropertyValue("Gerkon", ref gerkon, value); }
    }

    public bool GolosovieSoobsheniya
    {
      get { return golosovieSoobsheniya; }
      set { SetPropertyValue("GolosovieSoobsheniya", ref golosovieSoobsheniya, value); }
    }

    public bool GruppiDostupa
    {
      get { return gruppiDostupa; }
      set { SetPropertyValue("GruppiDostupa", ref gruppiDostupa, value); }
    }

    public bool KnopkaVihoda
    {
      get { return knopkaVihoda; }
      set { SetPropertyValue("KnopkaVihoda", ref knopkaVihoda, value); }
    }

    public int Kod
    {
      get { return kod; }
      set { SetPropertyValue("Kod", ref kod, value); }
    }

    public bool KodRabot
    {
      get { return kodRabot; }
      set { SetPropertyValue("KodRabot", ref kodRabot, value); }
    }

    public bool LetoZima
    {
      get { return letoZima; }
      set { SetPropertyValue("LetoZima", ref letoZima, value); }
    }

    public int Lico
    {
      get { return lico; }
      set { SetPropertyValue("Lico", ref lico, value); }
    }

    /// <summary>
    /// The string passed to SetPropertyValue must match the property name exactly ("LocalniyZPP"),
    /// not the field name localniyZpp; otherwise change notification reports the wrong member.
    /// </summary>
    public bool LocalniyZPP
    {
      get { return localniyZpp; }
      set { SetPropertyValue("LocalniyZPP", ref localniyZpp, value); }
    }

    public int MaxCards
    {
      get { return maxCards; }
      set { SetPropertyValue("MaxCards", ref maxCards, value); }
    }

    public int MaxFuncButtons
    {
      get { return maxFuncButtons; }
      set { SetPropertyValue("MaxFuncButtons", ref maxFuncButtons, value); }
    }

    public int MaxOtpechatkov
    {
      get { return maxOtpechatkov; }
      set { SetPropertyValue("MaxOtpechatkov", ref maxOtpechatkov, value); }
    }

    public int MaxRecords
    {
      get { return maxRecords; }
      set { SetPropertyValue("MaxRecords", ref maxRecords, value); }
    }

    public int MaxUsers
    {
      get { return maxUsers; }
      set { SetPropertyValue("MaxUsers", ref maxUsers, value); }
    }

    /// <summary>
    /// Name is the lookup key for FindType, but nothing here keeps it unique. If two rows share a
    /// name, FindType returns one of them, and which one is unspecified.
    /// </summary>
    public string Name
    {
      get { return name; }
      set { SetPropertyValue("Name", ref name, value); }
    }

    public bool Prazdniki
    {
      get { return prazdniki; }
      set { SetPropertyValue("Prazdniki", ref prazdniki, value); }
    }

    /// <summary>
    /// Like the other int members, this is a count the class only stores; it never checks it
    /// against the boolean flags.
    /// </summary>
    public int PunktovDostupa
    {
      get { return punktovDostupa; }
      set { SetPropertyValue("PunktovDostupa", ref punktovDostupa, value); }
    }

    public bool RS232
    {
      get { return rs232; }
      set { SetPropertyValue("RS232", ref rs232, value); }
    }

    public bool RemoveAdmins
    {
      get { return removeAdmins; }
      set { SetPropertyValue("RemoveAdmins", ref removeAdmins, value); }
    }

    public bool Restart
    {
      get { return restart; }
      set { SetPropertyValue("Restart", ref restart, value); }
    }

    public bool SMS
    {
      get { return sms; }
      set { SetPropertyValue("SMS", ref sms, value); }
    }

    public bool Shutdown
    {
      get { return shutdown; }
      set { SetPropertyValue("Shutdown", ref shutdown, value); }
    }

    public bool SignalSmeni
    {
      get { return signalSmeni; }
      set { SetPropertyValue("SignalSmeni", ref signalSmeni, value); }
    }

    public bool Skud
    {
      get { return skud; }
      set { SetPropertyValue("Skud", ref skud, value); }
    }

    public bool SyncTime
    {
      get { return syncTime; }
      set { SetPropertyValue("SyncTime", ref syncTime, value); }
    }

    public int TochekRegistracii
    {
      get { return tochekRegistracii; }
      set { SetPropertyValue("TochekRegistracii", ref tochekRegistracii, value); }
    }

    public bool TrevojniyVihod
    {
      get { return trevojniyVihod; }
      set { SetPropertyValue("TrevojniyVihod", ref trevojniyVihod, value); }
    }

    public bool USBClient
    {
      get { return usbClient; }
      set { SetPropertyValue("USBClient", ref usbClient, value); }
    }

    public bool USBHost
    {
      get { return usbHost; }
      set { SetPropertyValue("USBHost", ref usbHost, value); }
    }

    public bool UploadData
    {
      get { return uploadData; }
      set { SetPropertyValue("UploadData", ref uploadData, value); }
    }

    public bool VivodImeni
    {
      get { return vivodImeni; }
      set { SetPropertyValue("VivodImeni", ref vivodImeni, value); }
    }

    public bool VivodPhoto
    {
      get { return vivodPhoto; }
      set { SetPropertyValue("VivodPhoto", ref vivodPhoto, value); }
    }

    public int VremennieZoni
    {
      get { return vremennieZoni; }
      set { SetPropertyValue("VremennieZoni", ref vremennieZoni, value); }
    }

    public bool VvodOtpechatkovIzTimex
    {
      get { return vvodOtpechatkovIzTimex; }
      set { SetPropertyValue("VvodOtpechatkovIzTimex", ref vvodOtpechatkovIzTimex, value); }
    }

    public bool WebServer
    {
      get { return webServer; }
      set { SetPropertyValue("WebServer", ref webServer, value); }
    }

    public bool WiegandIn
    {
      get { return wiegandIn; }
      set { SetPropertyValue("WiegandIn", ref wiegandIn, value); }
    }

    public bool WiegandOut
    {
      get { return wiegandOut; }
      set { SetPropertyValue("WiegandOut", ref wiegandOut, value); }
    }

    public bool Wifi
    {
      get { return wifi; }
      set { SetPropertyValue("Wifi", ref wifi, value); }
    }

    public bool ZahvatPhoto
    {
      get { return zahvatPhoto; }
      set { SetPropertyValue("ZahvatPhoto", ref zahvatPhoto, value); }
    }

    public bool Zamok
    {
      get { return zamok; }
      set { SetPropertyValue("Zamok", ref zamok, value); }
    }

    /// <summary>
    /// Builds the criterion Name = name and asks the session for one matching object. It returns
    /// null when no row matches, so callers must check the result before using it. For example,
    /// FindType(session, "A") returns the single row named "A", or null if there is none.
    /// </summary>
    public static DeviceTypeInfoXPO FindType(Session session, string name)
    {
      return session.FindObject<DeviceTypeInfoXPO>(new BinaryOperator("Name", name));
    }

    /// <summary>
    /// Returns Name as is, so an unnamed object yields null. string.Format and concatenation render
    /// that null as an empty string.
    /// </summary>
    public override string ToString()
    {
      return Name;
    }
  }
}
