namespace TallaRen.Timex2.Shared.XPO.Source.Devices
{
    // Settings of a ZK terminal kept on Device1XPO.

    /// <summary>Fingerprint match threshold (1:N and 1:1).</summary>
    public enum ZKSoftwareTerminalThreshold
    {
    }

    /// <summary>Date format shown on the terminal.</summary>
    public enum ZKSoftwareTerminalDateFormat
    {
    }

    /// <summary>Network speed of the terminal.</summary>
    public enum ZKSoftwareTerminalNetSpeed
    {
    }

    /// <summary>What the terminal does when its power sleep timeout runs out.</summary>
    public enum ZKSoftwareTerminalSleepModeOption
    {
    }

    /// <summary>Data carried on a Wiegand input or output.</summary>
    public enum ZKSoftwareTerminalWiegandDataType
    {
    }

    /// <summary>Wiegand output format.</summary>
    public enum ZKSoftwareTerminalWiegandOutputFormat
    {
    }
}
