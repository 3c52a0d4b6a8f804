/*
 * Persists an area and its links: the registration points inside it, the filter controls using it,
 * and the work areas that count it as an entry or an exit area.
 */
using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Area (zone) holding registration points; work areas name areas as their entries and exits.
    /// </summary>
    public sealed class OblastXPO : XPObject
    {
        public OblastXPO(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// RabochayaOblastXPO.IsTochkaVxoda and IsTochkaVixoda search this collection by reference.
        /// </summary>
        [Association("Oblast-TochkiRegistracii")]
        public XPCollection<TochkaRegistraciiXPO> TochkiRegistracii { get { return GetCollection<TochkaRegistraciiXPO>("TochkiRegistracii"); } }

        [Association("FilterControl-Oblasti")]
        public XPCollection<FilterControlXPO> FilterControls { get { return GetCollection<FilterControlXPO>("FilterControls"); } }

        /// <summary>
        /// Entry and exit use two separate associations, so one area can be both an entry and an
        /// exit area of the same work area.
        /// </summary>
        [Association("RabochayaOblast-OblastiVxoda")]
        public XPCollection<RabochayaOblastXPO> RabochieOblastiVxoda { get { return GetCollection<RabochayaOblastXPO>("RabochieOblastiVxoda"); } }

        [Association("RabochayaOblast-OblastiVixoda")]
        public XPCollection<RabochayaOblastXPO> RabochieOblastiVixoda { get { return GetCollection<RabochayaOblastXPO>("RabochieOblastiVixoda"); } }
    }
}
