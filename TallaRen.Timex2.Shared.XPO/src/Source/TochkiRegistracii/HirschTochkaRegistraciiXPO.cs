using DevExpress.Xpo;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii
{
    /// <summary>
    /// Registration point of a Hirsch system; it adds nothing to TochkaRegistraciiXPO.
    /// </summary>
    public sealed class HirschTochkaRegistraciiXPO : TochkaRegistraciiXPO
    {
        public HirschTochkaRegistraciiXPO(DevExpress.Xpo.Session session)
            : base(session)
        { }
    }
}
