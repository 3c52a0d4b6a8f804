using DevExpress.Xpo;
using TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Access level: a set of sublevels, each granting one access point.
    /// </summary>
    public sealed class UrovenDostupaXPO : XPObject
    {
        public UrovenDostupaXPO(Session session)
            : base(session)
        {
        }

        [Association("UrovenDostupa-Podurovni"), Aggregated]
        public XPCollection<PodurovenDostupaXPO> Podurovni { get { return GetCollection<PodurovenDostupaXPO>("Podurovni"); } }
    }

    /// <summary>
    /// Sublevel of an access level: the access point it grants.
    /// </summary>
    public sealed class PodurovenDostupaXPO : XPObject
    {
        private PunktDostupa2XPO punktDostupa2;
        private UrovenDostupaXPO urovenDostupa;

        public PodurovenDostupaXPO(Session session)
            : base(session)
        {
        }

        public PunktDostupa2XPO PunktDostupa2 { get { return punktDostupa2; } set { SetPropertyValue("PunktDostupa2", ref punktDostupa2, value); } }

        [Association("UrovenDostupa-Podurovni")]
        public UrovenDostupaXPO UrovenDostupa { get { return urovenDostupa; } set { SetPropertyValue("UrovenDostupa", ref urovenDostupa, value); } }
    }
}
