/*
 * Holds SQL Server connection settings and builds connection strings from them. It also moves
 * those settings to and from the registry through either SecureRegistry or UnsecureRegistry.
 * ConnectionString and ConnectionStringForLog share one layout, and the log variant masks the
 * password. The load methods read each value in its own try, so a value that fails to load leaves
 * that property unchanged while the others still load. The save methods write all five names with
 * no such guard, storing auth_sql as 1 or 0.
 */
using System.Data.Common;
using System.Text;
using Microsoft.Win32;

namespace TallaRen.GalnoRen.ZalmefenCommon
{
    public sealed class ConnectionProperties
    {
        /// <summary>
        /// Backing field for AuthSQL. True builds a SQL login with user ID and password. False
        /// builds integrated security, and UserId and Password are then left out of the string.
        /// </summary>
        private bool authSQL;

        public ConnectionProperties()
        {
        }

        public ConnectionProperties(string dataSource, string userId, string password, bool authSQL, string catalog)
        {
            DataSource = dataSource;
            UserId = userId;
            Password = password;
            Catalog = catalog;
            this.authSQL = authSQL;
        }

        /// <summary>
        /// Copies all five settings from another instance, so prop must not be null.
        /// </summary>
        public ConnectionProperties(ConnectionProperties prop)
        {
            DataSource = prop.DataSource;
            UserId = prop.UserId;
            Password = prop.Password;
            Catalog = prop.Catalog;
            authSQL = prop.authSQL;
        }

        /// <summary>
        /// Gets or sets the name or network address of the instance of SQL Server to use.
        /// </summary>
        public string DataSource { get; set; }

        /// <summary>
        /// Gets or sets the user (login) id used to log in to the database
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the password (login) used to log in to the database
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets authentification method
        /// </summary>
        public bool AuthSQL
        {
            get { return authSQL; }
            set { authSQL = value; }
        }

        /// <summary>
        /// Gets or sets the initial catalog (database) used.
        /// </summary>    
        public string Catalog { get; set; }

        /// <summary>
        /// Built fresh on every read from the current property values, so changes made after
        /// loading show up at once.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                StringBuilder builder = new StringBuilder();

                // AppendKeyValuePair puts a semicolon before the pair only when the builder
                // already holds text, and it quotes the value when needed.
                DbConnectionStringBuilder.AppendKeyValuePair(builder, "Data Source", DataSource);
                DbConnectionStringBuilder.AppendKeyValuePair(builder, "Initial Catalog", Catalog);
                if (authSQL)
                {
                    // The literal carries its own leading semicolon because the earlier pairs are
                    // already in the builder. For example, DataSource srv, Catalog db, user u and
                    // password p give Data Source=srv;Initial Catalog=db;Persist Security
                    // Info=True;User ID=u;Password=p.
                    builder.Append(";Persist Security Info=True");
                    DbConnectionStringBuilder.AppendKeyValuePair(builder, "User ID", UserId);
                    DbConnectionStringBuilder.AppendKeyValuePair(builder, "Password", Password);
                }
                else
                {
                    builder.Append(";Integrated Security=True");
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// Same layout as ConnectionString, but the password is replaced by a fixed mask so the
        /// string can go into logs. A format change in one getter should be mirrored in the other.
        /// </summary>
        public string ConnectionStringForLog
        {
            get
            {
                StringBuilder builder = new StringBuilder();

                DbConnectionStringBuilder.AppendKeyValuePair(builder, "Data Source", DataSource);
                DbConnectionStringBuilder.AppendKeyValuePair(builder, "Initial Catalog", Catalog);
                if (authSQL)
                {
                    builder.Append(";Persist Security Info=True");
                    DbConnectionStringBuilder.AppendKeyValuePair(builder, "User ID", UserId);
                    builder.Append(";Password=********");
                }
                else
                {
                    builder.Append(";Integrated Security=True");
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// Loads connection properties data from secure registry.
        /// </summary>
        /// <param name="regKey">Registry key where connection properties is stored </param>
        public void LoadFromSecureRegistry(string regKey)
        {
            try
            {
                DataSource = SecureRegistry.GetValue(regKey, "server");
            }
            catch (System.Exception)
            {

            }

            try
            {
                UserId = SecureRegistry.GetValue(regKey, "user");
            }
            catch (System.Exception)
            {

            }

            try
            {
                Password = SecureRegistry.GetValue(regKey, "password");
            }
            catch (System.Exception)
            {

            }

            try
            {
                // Only the exact string 1 turns SQL authentication on, and any other returned
                // value turns it off. An exception leaves the current setting as it was.
                AuthSQL = "1" == SecureRegistry.GetValue(regKey, "auth_sql");
            }
            catch (System.Exception)
            {

            }

            try
            {
                Catalog = SecureRegistry.GetValue(regKey, "catalog");
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Reads from the given root key and subkey path. Each value loads on its own, so the order
        /// here, which differs from the secure variant, has no effect.
        /// </summary>
        public void LoadFromUnsecureRegistry(RegistryKey rkey, string regKey)
        {
            try
            {
                DataSource = UnsecureRegistry.GetValue(rkey, regKey, "server");
            }
            catch (System.Exception)
            {

            }

            try
            {
                UserId = UnsecureRegistry.GetValue(rkey, regKey, "user");
            }
            catch (System.Exception)
            {

            }

            try
            {
                Password = UnsecureRegistry.GetValue(rkey, regKey, "password");
            }
            catch (System.Exception)
            {

            }

            try
            {
                Catalog = UnsecureRegistry.GetValue(rkey, regKey, "catalog");
            }
            catch (System.Exception)
            {

            }

            try
            {
                AuthSQL = "1" == UnsecureRegistry.GetValue(rkey, regKey, "auth_sql");
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Writes auth_sql as 1 or 0 so it round-trips through the load methods. Nothing is caught
        /// here, so an exception from one write stops the later ones.
        /// </summary>
        public void SaveToUnsecureRegistry(RegistryKey rkey, string regKey)
        {
            UnsecureRegistry.SetValue(rkey, regKey, "server", DataSource);
            UnsecureRegistry.SetValue(rkey, regKey, "auth_sql", (authSQL) ? "1" : "0");
            UnsecureRegistry.SetValue(rkey, regKey, "user", UserId);
            UnsecureRegistry.SetValue(rkey, regKey, "password", Password);
            UnsecureRegistry.SetValue(rkey, regKey, "catalog", Catalog);
        }

        /// <summary>
        /// Writes the same five names through SecureRegistry, so LoadFromSecureRegistry can read
        /// them back.
        /// </summary>
        public void SaveToSecureRegistry(string regKey)
        {
            SecureRegistry.SetValue(regKey, "server", DataSource);
            SecureRegistry.SetValue(regKey, "auth_sql", (authSQL) ? "1" : "0");
            SecureRegistry.SetValue(regKey, "user", UserId);
            SecureRegistry.SetValue(regKey, "password", Password);
            SecureRegistry.SetValue(regKey, "catalog", Catalog);
        }


    }
}
