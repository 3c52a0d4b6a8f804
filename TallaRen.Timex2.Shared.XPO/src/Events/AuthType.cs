using System;

namespace TallaRen.Timex2.Shared.XPO.Events
{
    /// <summary>
    /// How a person was identified in an access event (the events' Ident). Values are bit flags,
    /// and several can be combined.
    /// </summary>
    [Flags]
    public enum AuthType
    {
        Button = 1,
    }
}
