using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DevExpress.Xpo.Metadata;

namespace TallaRen.Timex2.Shared.CommonClasses
{
  /// <summary>
  /// Stores an image as the bytes of a PNG file.
  /// </summary>
  internal sealed class ImageValueConverter : ValueConverter
  {
    #region ValueConverter

    public override Type StorageType
    {
      get
      {
        return typeof(byte[]);
      }
    }

    public override object ConvertFromStorageType(object value)
    {
      byte[] bytes = value as byte[];
      if (bytes == null || bytes.Length == 0)
      {
        return null;
      }

      // Image.FromStream needs its stream for the life of the image, so it is not disposed.
      return Image.FromStream(new MemoryStream(bytes));
    }

    public override object ConvertToStorageType(object value)
    {
      Image image = value as Image;
      if (image == null)
      {
        return null;
      }

      using (MemoryStream stream = new MemoryStream())
      {
        image.Save(stream, ImageFormat.Png);
        return stream.ToArray();
      }
    }
    #endregion
  }
}
