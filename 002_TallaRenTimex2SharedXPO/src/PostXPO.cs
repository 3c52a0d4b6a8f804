using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Post (job title).
    /// </summary>
    public sealed class PostXPO : XPObject
    {
        private string name;

        public PostXPO(Session session)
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
