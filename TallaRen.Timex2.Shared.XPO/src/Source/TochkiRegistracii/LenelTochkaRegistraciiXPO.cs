using DevExpress.Xpo;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii
{
    /// <summary>
    /// Registration point of a Lenel system; it adds nothing to TochkaRegistraciiXPO.
    /// </summary>
    public sealed class LenelTochkaRegistraciiXPO : TochkaRegistraciiXPO
    {
        public LenelTochkaRegistraciiXPO(DevExpress.Xpo.Session session)
            : base(session)
        { }
    }
}
