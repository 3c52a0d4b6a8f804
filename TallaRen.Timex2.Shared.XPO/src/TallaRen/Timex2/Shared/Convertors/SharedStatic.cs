using System;
using System.Drawing;
using TallaRen.Timex2.Shared.CommonClasses;

namespace TallaRen.Timex2.Shared.Convertors
{
  /// <summary>
  /// Values shared by the model: this computer's name and the online rule for services and
  /// devices, whose last online time is kept in server UTC.
  /// </summary>
  public static class SharedStatic
  {
    /// <summary>
    /// A last online time older than this (against the server's UTC now) counts as offline.
    /// </summary>
    private static readonly TimeSpan OnlineTimeout = TimeSpan.FromMinutes(1);

    public static string ComputerName
    {
      get
      {
        return Environment.MachineName;
      }
    }

    /// <summary>
    /// Light green while online, the same red as an offline device otherwise.
    /// </summary>
    public static Color StatusColor(DateTime lastOnlineUtc)
    {
      return lastOnlineUtc.IsOnline() ? Color.LightGreen : Color.FromArgb(255, 102, 102);
    }

    public static bool IsOnline(this DateTime lastOnlineUtc)
    {
      return MsSqlWithTimeStampProvider.GetServerUTCNow() - lastOnlineUtc < OnlineTimeout;
    }
  }
}
