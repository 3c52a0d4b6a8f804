/*
 * Maps Color values to an int column for XPO, packing each color into its 32-bit ARGB value on
 * save and rebuilding it from that value on load.
 */
using System;
using System.Drawing;
using DevExpress.Xpo.Metadata;

namespace TallaRen.Timex2.Shared.Convertors
{
  internal sealed class ColorValueConverter : ValueConverter
  {
    #region ValueConverter

    public override Type StorageType
    {
      get
      {
        return typeof(int);
      }
    }

    public override object ConvertFromStorageType(object value)
    {
      // Any stored value that is not an int, including null, yields null rather than a Color.
      if (!(value is int))
      {
        return null;
      }

      return Color.FromArgb((int)value);
    }

    public override object ConvertToStorageType(object value)
    {
      if (!(value is Color))
      {
        return null;
      }

      return ((Color)value).ToArgb();
    }
    #endregion
  }
}
