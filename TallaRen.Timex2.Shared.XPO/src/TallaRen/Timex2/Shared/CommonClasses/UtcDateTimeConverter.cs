using System;
using DevExpress.Xpo.Metadata;

namespace TallaRen.Timex2.Shared.CommonClasses
{
  /// <summary>
  /// Stores date and time in UTC and gives it back as local time. A value of unspecified kind is
  /// taken as local.
  /// </summary>
  internal sealed class UtcDateTimeConverter : ValueConverter
  {
    #region ValueConverter

    public override Type StorageType
    {
      get
      {
        return typeof(DateTime);
      }
    }

    public override object ConvertFromStorageType(object value)
    {
      if (!(value is DateTime))
      {
        return null;
      }

      return DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc).ToLocalTime();
    }

    public override object ConvertToStorageType(object value)
    {
      if (!(value is DateTime))
      {
        return null;
      }

      return ((DateTime)value).ToUniversalTime();
    }
    #endregion
  }
}
