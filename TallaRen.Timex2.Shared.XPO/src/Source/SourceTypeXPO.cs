/*
 * A persistent lookup row that names one kind of source object, stored as an eType value. Source
 * subclasses call FindType from AfterConstruction to fetch the row for their own kind.
 * DisplayName, and through it ToString, turns the value into localized ResManager text.
 */
using TallaRen.Timex2.Shared.CommonClasses;
using DevExpress.Xpo;

// ReSharper disable CheckNamespace

namespace TallaRen.Timex2.Shared.XPO.Source
{
    public sealed class SourceTypeXPO : XPObject
    {
        /// <summary>
        /// XPO stores enum properties as their integer values by default, so reordering members or
        /// inserting new ones would change the meaning of rows already saved.
        /// </summary>
        public enum eType
        {
            Device,
            PunktDostupa,
            TochkaRegistracii,
            [System.Obsolete]
            Operator,
            RabStanciya,
            DopSchitivatel,
            DopVhod,
            DopVihod,
            LogicalLink,
            LogicalElement,
        }

        public SourceTypeXPO(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        private eType sourceType;

        #region Properties
        
        [NonPersistent]
        public string DisplayName
        {
            get
            {
                // Covers all ten members, including the obsolete Operator. The default branch
                // throws only for an integer that is not named in eType, and ToString then throws
                // as well.
                switch (SourceType)
                {
                    case eType.Device: return ResManager.Terminal;
                    case eType.PunktDostupa: return ResManager.PunktDostupa;
                    case eType.TochkaRegistracii: return ResManager.TochkaRegistracii;
                    case eType.DopSchitivatel: return ResManager.DopolnitelniySchitivatel;
                    case eType.RabStanciya: return ResManager.RabStanciya;
                    case eType.DopVhod: return ResManager.Vxod;
                    case eType.DopVihod: return ResManager.Vixod;
                    case eType.LogicalLink: return ResManager.LogicalLink;
                    case eType.LogicalElement: return ResManager.LogicalElement;
                    case eType.Operator: return ResManager.Operator;
                    
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }

        public eType SourceType
        {
            get { return sourceType; }
            set { SetPropertyValue("SourceType", ref sourceType, value); }
        }
        #endregion

        /// <summary>
        /// Uses an equality filter on SourceType; FindObject returns the first matching row, or
        /// null when there is none.
        /// </summary>
        public static SourceTypeXPO FindType(Session session, eType sourceType)
        {
            return session.FindObject<SourceTypeXPO>(new DevExpress.Data.Filtering.BinaryOperator("SourceType", sourceType));
        }

        #region object overrides

        public override string ToString()
        {
            return DisplayName;
        }
        #endregion
    }
}
