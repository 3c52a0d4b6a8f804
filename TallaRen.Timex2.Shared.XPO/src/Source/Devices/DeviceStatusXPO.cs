/*
 * Persists one device's online status and when it last changed. The Status setter raises the
 * private Updated flag only when the value actually changes. OnSaving then stamps SatusChanged
 * with the database server's UTC time and clears the flag. For example, going from Offline to
 * Online is stamped on the next save, but assigning Online again is not.
 */
using System;
using DevExpress.Xpo;
using System.Drawing;
using TallaRen.Timex2.Shared.Convertors;


namespace TallaRen.Timex2.Shared.XPO.Source.Devices
{
  public sealed class DeviceStatusXPO : XPObject
  {
    private Device1XPO device;
    private EStatus status;
    private bool updated;

    public DeviceStatusXPO(Session session)
      : base(session)
    {
    }

    public Device1XPO Device
    {
      get { return device; }
      set { SetPropertyValue("Device", ref device, value); }
    }

    private readonly XPDelayedProperty statusChanged = new XPDelayedProperty();

    [Delayed("statusChanged", "Update", true)]
    public DateTime SatusChanged
    {
      get { return (DateTime)statusChanged.Value; }
      set { statusChanged.Value = value; }
    }

    public EStatus Status
    {
      get { return status; }
      set
      {
        if (Status == value)
          return;

        SetPropertyValue("Status", ref status, value);
        Updated = true;
      }
    }

    [NonPersistent]
    public Color StatusColor
    {
      get
      {
        // Returns light gray unless the status is known, the device is usable in real time, and it
        // has a service whose last online time counts as online; only then is it green for Online
        // and red for Offline.
        return (Status != EStatus.Unknown)
               && (Device.CanUseInRealtime)
               && (Device.Service != null)
               && Device.Service.LastOnlineTimeServerUTC.IsOnline()
                 ? ((Status == EStatus.Online) ? Color.LightGreen : Color.FromArgb(255, 102, 102))
                 : Color.LightGray;
      }
    }

    [NonPersistent]
    private bool Updated
    {
      get { return updated; }
      set
      {
        // Assignments made while loading or saving are ignored, so they never request a new
        // timestamp.
        if (IsSaving || IsLoading)
        {
          return;
        }

        updated = value;
        OnChanged();
      }
    }

    public override void AfterConstruction()
    {
      SatusChanged = CommonClasses.MsSqlWithTimeStampProvider.GetServerUTCNow();
    }

    protected override void OnDeleting()
    {
      // Marks the object as changed when it is deleted, so the next OnSaving stamps the time.
      Updated = true;
    }

    protected override void OnSaving()
    {
      SetChangingTime();
    }

    private void SetChangingTime()
    {
      if (!Updated)
      {
        return;
      }

      SatusChanged = CommonClasses.MsSqlWithTimeStampProvider.GetServerUTCNow();
      // Clears the backing field directly, because the Updated setter ignores writes while
      // IsSaving is true.
      updated = false;
    }

    public enum EStatus
    {
      Unknown = 0,
      Online,
      Offline,
    }
  }
}
