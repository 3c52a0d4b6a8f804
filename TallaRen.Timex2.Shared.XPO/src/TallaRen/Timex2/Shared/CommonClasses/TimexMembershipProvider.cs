/*
 * Extends the SQL membership provider with a further set-up step after base initialization, and a
 * helper that writes private instance fields of the direct base class through reflection.
 */
using System.Reflection;
using System.Collections.Specialized;
using System.Web.Security;
using TallaRen.Timex2.Shared;
using System.Data.SqlClient;
using TallaRen.GalnoRen.ZalmefenCommon;
using System.Configuration.Provider;
using System.Web;
using System.Data.SqlTypes;


namespace TallaRen.Timex2.Shared.CommonClasses
{
    public sealed partial class TimexMembershipProvider : SqlMembershipProvider
    {
        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config); 
            ChangeToTimexConnectionString();
        }

        private void SetField(string fieldName, object value)
        {
            // Only the direct parent type is searched; an unknown field name makes GetField return
            // null, so the next line throws.
            FieldInfo fi = this.GetType().BaseType.GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
            fi.SetValue(this, value);
        }
        
    }
}
