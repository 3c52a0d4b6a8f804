using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Work schedule made of shifts; employees get one by start date (GrafikSDatoyNachalaXPO).
    /// </summary>
    public sealed class GrafikRabotiXPO : XPObject
    {
        private string name;

        public GrafikRabotiXPO(Session session)
            : base(session)
        {
        }

        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }

        [Association("GrafikiRaboti-Smeni")]
        public XPCollection<SmenaXPO> Smeni { get { return GetCollection<SmenaXPO>("Smeni"); } }

        public override string ToString()
        {
            return Name;
        }
    }
}
