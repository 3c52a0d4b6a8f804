// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa
{
    /// <summary>
    /// How an access point identifies a person: RF card, fingerprint (FP) or password (PW), alone
    /// or as alternatives ("Or").
    /// </summary>
    public enum ERejimIdentifikacii
    {
        RF,
        FPOrRF,
        FPOrPWOrRF,
    }
}
