/*
 * Obsolete persistent source entity whose only behaviour is to tag each new instance with the
 * PunktDostupa source type.
 */
using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Source.PunktiDostupa
{
    [System.Obsolete]
    public class PunktDostupa1XPO : SourceXPO
    {
        public PunktDostupa1XPO(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            SourceType = SourceTypeXPO.FindType(Session, SourceTypeXPO.eType.PunktDostupa);
        }
    }
}
