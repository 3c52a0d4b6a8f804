/*
 * Adds a device-model enum to the inherited type record. DisplayName gives a fixed label for each
 * known value and a fallback for any other cast integer. ToString shows that label rather than
 * Name, and FindType matches on DeviceType. It returns null when nothing matches, or an
 * unspecified row if several do.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;

namespace TallaRen.Timex2.Shared.XPO.Source.Devices.PullZK
{
  [Obsolete]
  public sealed class PullZKDeviceTypeInfoXPO : DeviceTypeInfoXPO
  {
    private eTypes deviceType;

    public PullZKDeviceTypeInfoXPO(Session session)
      : base(session)
    {
    }

    public eTypes DeviceType
    {
      get { return deviceType; }
      set { SetPropertyValue("DeviceType", ref deviceType, value); }
    }

    public enum eTypes
    {
      Unknown = 0,
      C3 = 1,
    }

    public string DisplayName
    {
      get
      {
        switch (DeviceType)
        {
          case eTypes.Unknown:
            return "Неизвестный тип";
          case eTypes.C3:
            return "C3";
          default:
            return "Совсем неизвестный тип";
        }
      }
    }

    public static PullZKDeviceTypeInfoXPO FindType(Session session, eTypes devType)
    {
      return session.FindObject<PullZKDeviceTypeInfoXPO>(new BinaryOperator("DeviceType", devType));
    }

    public override string ToString()
    {
      return DisplayName;
    }
  }
}
