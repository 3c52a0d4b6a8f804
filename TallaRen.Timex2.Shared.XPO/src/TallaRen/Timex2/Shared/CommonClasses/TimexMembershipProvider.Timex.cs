using System.Configuration;
using System.Reflection;
using System.Web.Security;
using TallaRen.GalnoRen.ZalmefenCommon;

namespace TallaRen.Timex2.Shared.CommonClasses
{
    public sealed partial class TimexMembershipProvider
    {
        /// <summary>
        /// Registry key (current user, encrypted values) holding the Timex database connection.
        /// </summary>
        private const string TimexRegistryKey = @"Software\TallaRen\Timex";

        /// <summary>
        /// Points the provider at the Timex database: the connection settings are loaded from the
        /// secure registry and written into the base provider's private connection string field:
        /// the string _sqlConnectionString of .NET Framework, else Mono's settings field.
        /// </summary>
        private void ChangeToTimexConnectionString()
        {
            ConnectionProperties properties = new ConnectionProperties();
            properties.LoadFromSecureRegistry(TimexRegistryKey);
            if (typeof(SqlMembershipProvider).GetField("_sqlConnectionString", BindingFlags.Instance | BindingFlags.NonPublic) != null)
                SetField("_sqlConnectionString", properties.ConnectionString);
            else
                SetField("connectionString", new ConnectionStringSettings(Name, properties.ConnectionString, "System.Data.SqlClient"));
        }
    }
}
