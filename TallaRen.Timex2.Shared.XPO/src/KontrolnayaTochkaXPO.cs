/*
 * Persists one control point: the group it belongs to and the registration point it refers to.
 */
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// One control point of a group: the registration point it stands for.
    /// </summary>
    public sealed class KontrolnayaTochkaXPO : XPObject
    {
        private GruppaKontrolnixTochekXPO gruppa;
        private TochkaRegistraciiXPO tochkaRegistracii;

        public KontrolnayaTochkaXPO(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Other end of the group's aggregated KontolnieTochki, so deleting the group also deletes
        /// its control points.
        /// </summary>
        [Association("GruppaKontrolnixTochek-KontolnieTochki")]
        public GruppaKontrolnixTochekXPO Gruppa { get { return gruppa; } set { SetPropertyValue("Gruppa", ref gruppa, value); } }

        /// <summary>
        /// Plain reference outside any association; several control points may refer to the same
        /// registration point.
        /// </summary>
        public TochkaRegistraciiXPO TochkaRegistracii { get { return tochkaRegistracii; } set { SetPropertyValue("TochkaRegistracii", ref tochkaRegistracii, value); } }
    }
}
