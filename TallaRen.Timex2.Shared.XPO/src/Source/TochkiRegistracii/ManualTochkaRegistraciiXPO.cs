/*
 * An obsolete registration point with no settings beyond those of TochkaRegistraciiXPO; its
 * description is always the localized ResManager.Manual text.
 */
using System.Diagnostics.Contracts;
using TallaRen.Timex2.Shared.CommonClasses;
using DevExpress.Xpo;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii
{
    [System.Obsolete]
    public sealed class ManualTochkaRegistraciiXPO : TochkaRegistraciiXPO
    {
        public ManualTochkaRegistraciiXPO(DevExpress.Xpo.Session session)
            : base(session) { }

        #region Properties
        public override string DescriptionV { get { return ResManager.Manual; } }
        #endregion
    }
}
