using DevExpress.Xpo;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii
{
    /// <summary>
    /// Registration point of a Keri system; it adds nothing to TochkaRegistraciiXPO.
    /// </summary>
    public sealed class KeriTochkaRegistraciiXPO : TochkaRegistraciiXPO
    {
        public KeriTochkaRegistraciiXPO(DevExpress.Xpo.Session session)
            : base(session)
        { }
    }
}
