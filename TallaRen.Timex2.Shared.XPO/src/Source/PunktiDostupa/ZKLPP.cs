// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa
{
    /// <summary>
    /// Work mode of a ZK access point or of its extra reader (RejimRaboti).
    /// </summary>
    public enum ZKLPP
    {
        None,
        NoAndSave,
    }
}
