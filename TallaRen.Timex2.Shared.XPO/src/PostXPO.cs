using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Post (job title).
    /// </summary>
    public sealed class PostXPO : XPObject
    {
        public PostXPO(Session session)
            : base(session)
        {
        }
    }
}
