using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Time zone (access schedule) named by access points.
    /// </summary>
    public sealed class VremennayaZonaXPO : XPObject
    {
        private string name;

        public VremennayaZonaXPO(Session session)
            : base(session)
        {
        }

        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }

        public override string ToString()
        {
            return Name;
        }
    }
}
