namespace TallaRen.Timex2.Shared.XPO.Source.Devices
{
    /// <summary>
    /// Serial line speed of a device, in bits per second (E38400 is 38400 baud).
    /// </summary>
    public enum BaudRate
    {
        E38400,
        E115200,
    }
}
