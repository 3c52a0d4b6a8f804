using System;
using System.Linq;
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Work area of an employee: passing a registration point of one of its entry areas counts as
    /// an entry, of one of its exit areas as an exit.
    /// </summary>
    public sealed class RabochayaOblastXPO : XPObject
    {
        private string name;

        public RabochayaOblastXPO(Session session)
            : base(session)
        {
        }

        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }

        [Association("RabochayaOblast-OblastiVxoda")]
        public XPCollection<OblastXPO> OblastiVxoda { get { return GetCollection<OblastXPO>("OblastiVxoda"); } }

        [Association("RabochayaOblast-OblastiVixoda")]
        public XPCollection<OblastXPO> OblastiVixoda { get { return GetCollection<OblastXPO>("OblastiVixoda"); } }

        /// <summary>
        /// Other ends of the obsolete direct links kept by TochkaRegistraciiXPO.
        /// </summary>
        [Association("RabochayaOblast-Vxod"), Obsolete]
        public XPCollection<TochkaRegistraciiXPO> TochkiVxoda { get { return GetCollection<TochkaRegistraciiXPO>("TochkiVxoda"); } }

        [Association("RabochayaOblast-Vixod"), Obsolete]
        public XPCollection<TochkaRegistraciiXPO> TochkiVixoda { get { return GetCollection<TochkaRegistraciiXPO>("TochkiVixoda"); } }

        /// <summary>
        /// True when the point lies in one of the entry areas (matched by reference).
        /// </summary>
        public bool IsTochkaVxoda(TochkaRegistraciiXPO tochka)
        {
            return OblastiVxoda.Any(oblast => oblast.TochkiRegistracii.Any(item => ReferenceEquals(item, tochka)));
        }

        /// <summary>
        /// True when the point lies in one of the exit areas (matched by reference).
        /// </summary>
        public bool IsTochkaVixoda(TochkaRegistraciiXPO tochka)
        {
            return OblastiVixoda.Any(oblast => oblast.TochkiRegistracii.Any(item => ReferenceEquals(item, tochka)));
        }
    }
}
