using System;

namespace TallaRen.Timex2.Shared.XPO.Events
{
    /// <summary>
    /// Marks an event class that a device reports in real time. SourceName is the name of the
    /// property holding the source (device or point) the event came from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class RealtimeDeviceEventAttribute : Attribute
    {
        public RealtimeDeviceEventAttribute(string sourceName)
        {
            SourceName = sourceName;
        }

        public string SourceName { get; private set; }
    }
}
