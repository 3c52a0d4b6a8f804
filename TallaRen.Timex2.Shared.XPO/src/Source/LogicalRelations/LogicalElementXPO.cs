using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO.Source.LogicalRelations
{
    /// <summary>
    /// A logical element used as the input or output of a logical link; on the controller line it
    /// always has address 0 (LogicalLinkExt).
    /// </summary>
    public sealed class LogicalElementXPO : SourceXPO
    {
        public LogicalElementXPO(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            SourceType = SourceTypeXPO.FindType(Session, SourceTypeXPO.eType.LogicalElement);
        }
    }
}
