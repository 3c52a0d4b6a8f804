/*
 * Defines a persistent device source whose columns are all delayed, so each loads on first access
 * and is written back only when modified. DateTime columns pass through UtcDateTimeConverter. A
 * new device gets the device source type, this machine's name, and a fresh DeviceStatusXPO in the
 * same session. Saving checks a separate unit of work and deletes this copy if the stored row is
 * already deleted.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

using TallaRen.Timex2.Shared.CommonClasses;


namespace TallaRen.Timex2.Shared.XPO.Source.Devices
{
  [Obsolete]
  public class DeviceXPO : SourceXPO
  {
    public DeviceXPO(Session session)
      : base(session)
    {
    }

    [Delayed(true)]
    public string ComputerName
    {
      // Setting ComputerName also calls SetChangingTime, so outside load and save it refreshes
      // TimeForServiceUpdate.
      get { return GetDelayedPropertyValue<string>("ComputerName"); }
      set
      {
        SetDelayedPropertyValue("ComputerName", value);
        SetChangingTime();
      }
    }

    [Delayed(true)]
    [ValueConverter(typeof(UtcDateTimeConverter))]
    public DateTime DeviceTime
    {
      get { return GetDelayedPropertyValue<DateTime>("DeviceTime"); }
      set { SetDelayedPropertyValue("DeviceTime", value); }
    }

    [Delayed(true)]
    public bool Disabled
    {
      get { return GetDelayedPropertyValue<bool>("Disabled"); }
      set { SetDelayedPropertyValue("Disabled", value); }
    }

    [Delayed(true)]
    public int FingerprintCount
    {
      get { return GetDelayedPropertyValue<int>("FingerprintCount"); }
      set { SetDelayedPropertyValue("FingerprintCount", value); }
    }

    [Delayed(true)]
    public string Firmware
    {
      get { return GetDelayedPropertyValue<string>("Firmware"); }
      set { SetDelayedPropertyValue("Firmware", value); }
    }

    [Delayed(true)]
    [ValueConverter(typeof(UtcDateTimeConverter))]
    public DateTime? LastSettingsDownloadTime
    {
      get { return GetDelayedPropertyValue<DateTime?>("LastSettingsDownloadTime"); }
      set { SetDelayedPropertyValue("LastSettingsDownloadTime", value); }
    }

    public virtual IEnumerable<PunktDostupa1XPO> PunktiDostupaV
    {
      // Returns null here; callers must handle null unless a subclass overrides it.
      get { return null; }
    }

    [Delayed(true)]
    public long Records
    {
      get { return GetDelayedPropertyValue<long>("Records"); }
      set { SetDelayedPropertyValue("Records", value); }
    }

    [Delayed(true)]
    public string SerialNumber
    {
      get { return GetDelayedPropertyValue<string>("SerialNumber"); }
      set { SetDelayedPropertyValue("SerialNumber", value); }
    }

    [Delayed(true)]
    public DeviceStatusXPO Status
    {
      get { return GetDelayedPropertyValue<DeviceStatusXPO>("Status"); }
      set { SetDelayedPropertyValue("Status", value); }
    }

    [Delayed(true)]
    [ValueConverter(typeof(UtcDateTimeConverter))]
    public DateTime TimeForServiceUpdate
    {
      get { return GetDelayedPropertyValue<DateTime>("TimeForServiceUpdate"); }
      set { SetDelayedPropertyValue("TimeForServiceUpdate", value); }
    }

    [Delayed(true)]
    [ValueConverter(typeof(UtcDateTimeConverter))]
    public DateTime TimeForUIPropertiesUpdate
    {
      get { return GetDelayedPropertyValue<DateTime>("TimeForUIPropertiesUpdate"); }
      set { SetDelayedPropertyValue("TimeForUIPropertiesUpdate", value); }
    }

    [Delayed(true)]
    public DeviceTypeInfoXPO TypeInfo
    {
      get { return GetDelayedPropertyValue<DeviceTypeInfoXPO>("TypeInfo"); }
      set { SetDelayedPropertyValue("TypeInfo", value); }
    }

    [Delayed(true)]
    public long Users
    {
      get { return GetDelayedPropertyValue<long>("Users"); }
      set { SetDelayedPropertyValue("Users", value); }
    }

    public override void AfterConstruction()
    {
      base.AfterConstruction();
      // This lookup returns null if no device source type row exists, and SourceType then stays
      // null.
      SourceType = SourceTypeXPO.FindType(Session, SourceTypeXPO.eType.Device);
      // Runs outside load and save, so through the ComputerName setter it also sets
      // TimeForServiceUpdate to the local time.
      ComputerName = Environment.MachineName;
      // Every new device owns its own status object, created in the same session so both commit
      // together.
      Status = new DeviceStatusXPO(Session);
    }

    public virtual void Init()
    {
    }

    public virtual List<SourceXPO> Sources()
    {
      return new List<SourceXPO>();
    }

    public override string ToString()
    {
      return Name;
    }

    protected override void OnSaving()
    {
      // New XPObject instances keep Oid -1 until they are first saved, so only stored devices are
      // compared against the database.
      if (Oid != -1)
      {
        using (var uow = new TimexUnitOfWork())
        {
          // Reads the stored copy through an independent unit of work, so it sees committed state
          // rather than this session's edits.
          DeviceXPO devInDB = uow.GetObjectByKey<DeviceXPO>(Oid);
          if (devInDB != null && devInDB.IsDeleted && !IsDeleted)
          {
            // If the stored row is deleted but this copy is not, deleting it here stops the save
            // from restoring the row.
            Delete();
          }
        }
      }
      
      base.OnSaving();
    }

    protected void SetChangingTime()
    {
      if (IsLoading || IsSaving)
        return;

      // Uses the local clock (DateTime.Now), not the server UTC time that DeviceStatusXPO uses.
      TimeForServiceUpdate = DateTime.Now;
    }
  }
}
