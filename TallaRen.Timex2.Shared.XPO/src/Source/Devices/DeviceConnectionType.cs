namespace TallaRen.Timex2.Shared.XPO.Source.Devices
{
    /// <summary>
    /// Connection a device is reached through (Device1XPO.ActiveConnectionType). Offline devices
    /// are never used in realtime.
    /// </summary>
    public enum DeviceConnectionType
    {
        Offline,
        Ethernet,
    }
}
