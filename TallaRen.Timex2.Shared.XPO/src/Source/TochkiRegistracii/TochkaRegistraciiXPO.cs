/*
 * The base registration-point record, derived from SourceXPO. It adds an integration identifier,
 * an Oblast association and two obsolete RabochayaOblastXPO collections, and it marks each new
 * object with the TochkaRegistracii source type. PullZKTochkaRegistraciiXPO and
 * ManualTochkaRegistraciiXPO do not override AfterConstruction, so they receive that same type.
 */
using DevExpress.Xpo;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii
{
    public class TochkaRegistraciiXPO : SourceXPO
    {
        public TochkaRegistraciiXPO(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        #region Properties
        private string integrationID;
        [System.ComponentModel.DXDisplayName(typeof(TochkaRegistraciiXPO), "Timex", "IntegrationID")]
        public string IntegrationID
        {
            get { return integrationID; }
            set
            {
                // The ordinal comparison is case-sensitive. An identical value, or null replacing
                // null, returns before SetPropertyValue, so no change is raised, while "abc"
                // replacing "ABC" still counts as a change.
                if (0 == string.CompareOrdinal(integrationID, value))
                    return;
                SetPropertyValue("IntegrationID", ref integrationID, value);
            }
        }

        private OblastXPO oblast;
        [System.ComponentModel.DXDisplayName(typeof(TochkaRegistraciiXPO), "Timex", "Oblast")]
        [DevExpress.Xpo.Association("Oblast-TochkiRegistracii")]
        public OblastXPO Oblast
        {
            get { return oblast; }
            set { SetPropertyValue("Oblast", ref oblast, value); }
        }

        [DevExpress.Xpo.Association("RabochayaOblast-Vixod"), System.Obsolete]
        [System.ComponentModel.DXDisplayName(typeof(TochkaRegistraciiXPO), "Timex", "RabochieOblastiVixoda")]
        public XPCollection<RabochayaOblastXPO> RabochieOblastiVixoda
        {
            // Each obsolete collection is fetched by its own property name, which matches the one
            // its association is bound to.
            get { return GetCollection<RabochayaOblastXPO>("RabochieOblastiVixoda"); }
        }

        [DevExpress.Xpo.Association("RabochayaOblast-Vxod"), System.Obsolete]
        [System.ComponentModel.DXDisplayName(typeof(TochkaRegistraciiXPO), "Timex", "RabochieOblastiVxoda")]
        public XPCollection<RabochayaOblastXPO> RabochieOblastiVxoda
        {
            get { return GetCollection<RabochayaOblastXPO>("RabochieOblastiVxoda"); }
        }
        #endregion

        /// <summary>
        /// Runs only for newly created objects; SourceType stays null if no TochkaRegistracii row
        /// exists.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            SourceType = SourceTypeXPO.FindType(Session, SourceTypeXPO.eType.TochkaRegistracii);
        }
    }
}
