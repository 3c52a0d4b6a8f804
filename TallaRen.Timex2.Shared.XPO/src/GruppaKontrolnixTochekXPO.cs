using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Group of control points assigned to employees; a pass through one of its points is marked
    /// as a control-point pass.
    /// </summary>
    public sealed class GruppaKontrolnixTochekXPO : XPObject
    {
        public GruppaKontrolnixTochekXPO(Session session)
            : base(session)
        {
        }

        [Association("GruppaKontrolnixTochek-KontolnieTochki"), Aggregated]
        public XPCollection<KontrolnayaTochkaXPO> KontolnieTochki { get { return GetCollection<KontrolnayaTochkaXPO>("KontolnieTochki"); } }
    }
}
