// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa
{
    /// <summary>
    /// Pass direction of a reader; None when the reader has no direction of its own.
    /// </summary>
    public enum Napravlenie
    {
        None,
        Out,
    }
}
