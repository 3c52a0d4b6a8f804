using DevExpress.Xpo;

namespace TallaRen.Timex2.Shared.XPO
{
    /// <summary>
    /// Operator of the system: runs operations, raises operator events and owns settings.
    /// </summary>
    public sealed class TimexOperator2XPO : XPObject
    {
        private string name;

        public TimexOperator2XPO(Session session)
            : base(session)
        {
        }

        [Association("FilterControl-Operator")]
        public XPCollection<FilterControlXPO> FilterControls { get { return GetCollection<FilterControlXPO>("FilterControls"); } }

        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }

        public override string ToString()
        {
            return Name;
        }
    }
}
