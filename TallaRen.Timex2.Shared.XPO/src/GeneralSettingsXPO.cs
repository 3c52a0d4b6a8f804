/*
 * Stores, as an XPO persistent object, one integer setting for the span of days in which
 * operations are visible, and gives a static lookup that fetches the settings object from a given
 * session.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
namespace TallaRen.Timex2.Shared.XPO
{
    public class GeneralSettingsXPO : XPObject
    {
        public static GeneralSettingsXPO Find(Session session)
        {
            return session.FindObject<GeneralSettingsXPO>(CriteriaOperator.Parse(String.Empty));
        }

        public GeneralSettingsXPO(Session session) 
            : base(session)
        {

        }

        private int operationsVisibleSpan;
        public int OperationsVisibleSpanOfDays
        {
            get { return operationsVisibleSpan; }
            set { SetPropertyValue("OperationsVisibleSpanOfDays", ref operationsVisibleSpan, value); }
        }
    }
}
