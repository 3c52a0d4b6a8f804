/*
 * Checks that ConnectionProperties builds a SQL Server connection string, masks the password in
 * the copy meant for logs, and round-trips its settings through a plain registry key and through a
 * secure one whose stored password is not plaintext. Each test writes under a fresh subkey of the
 * current user's hive and removes that whole tree afterwards, even when an assertion fails.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using Microsoft.Win32;
using TallaRen.GalnoRen.ZalmefenCommon;
using Xunit;

namespace Tests.ZalmefenCommon
{
    /// <summary>
    /// xUnit runs classes in the same collection one after another, so these tests never overlap
    /// with the other ZalmefenCommon tests.
    /// </summary>
    [Collection("ZalmefenCommon")]
    public class ConnectionPropertiesTests
    {
        [Fact]
        public void SettingsSurviveBothRegistriesAndThePasswordIsMaskedAndEncrypted()
        {
            var props = new ConnectionProperties("srv", "sa", "secret", true, "Timex");
            Assert.Equal("Data Source=srv;Initial Catalog=Timex;Persist Security Info=True;User ID=sa;Password=secret", props.ConnectionString);
            Assert.Equal("Data Source=srv;Initial Catalog=Timex;Persist Security Info=True;User ID=sa;Password=********", props.ConnectionStringForLog);
            // Parsing the result again with SqlConnectionStringBuilder proves that the semicolon,
            // quotes and equals sign in the password and catalog were quoted rather than splitting
            // the string into extra keys.
            var quoted = new SqlConnectionStringBuilder(new ConnectionProperties("srv", "sa", "p;w='x\"", true, "Tim=ex").ConnectionString);
            Assert.Equal("p;w='x\"", quoted.Password);
            Assert.Equal("Tim=ex", quoted.InitialCatalog);

            // A new GUID per run keeps the key from clashing with leftovers of earlier runs.
            string key = @"Software\TallaRenTest" + Guid.NewGuid().ToString("N");
            try
            {
                props.SaveToUnsecureRegistry(Registry.CurrentUser, key + @"\plain");
                var plain = new ConnectionProperties();
                plain.LoadFromUnsecureRegistry(Registry.CurrentUser, key + @"\plain");
                Assert.Equal(props.ConnectionString, plain.ConnectionString);

                props.SaveToSecureRegistry(key + @"\secure");
                var secure = new ConnectionProperties();
                secure.LoadFromSecureRegistry(key + @"\secure");
                Assert.Equal(props.ConnectionString, secure.ConnectionString);
                using (var raw = Registry.CurrentUser.OpenSubKey(key + @"\secure"))
                {
                    // Reads the raw bytes that the secure save wrote under the password value; the
                    // plaintext must not appear in them when they are decoded as UTF-8.
                    var stored = (byte[])raw.GetValue("password");
                    Assert.DoesNotContain("secret", Encoding.UTF8.GetString(stored));
                }
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key);
            }
        }

        // Windows authentication: no user or password, which both registries keep as empty values.
        [Fact]
        public void WindowsAuthenticationSettingsWithoutUserOrPasswordSurviveBothRegistries()
        {
            var props = new ConnectionProperties { DataSource = "db01", Catalog = "Timex", AuthSQL = false };
            Assert.Equal("Data Source=db01;Initial Catalog=Timex;Integrated Security=True", props.ConnectionString);
            // With no password there is nothing to mask, so the log copy equals the real string.
            Assert.Equal(props.ConnectionString, props.ConnectionStringForLog);

            string key = @"Software\TallaRenTest" + Guid.NewGuid().ToString("N");
            try
            {
                props.SaveToUnsecureRegistry(Registry.CurrentUser, key + @"\plain");
                // Starting the loader with AuthSQL set to true checks that loading overwrites it
                // to false instead of keeping the initial value.
                var plain = new ConnectionProperties { AuthSQL = true };
                plain.LoadFromUnsecureRegistry(Registry.CurrentUser, key + @"\plain");
                Assert.Equal(props.ConnectionString, plain.ConnectionString);

                props.SaveToSecureRegistry(key + @"\secure");
                var secure = new ConnectionProperties { AuthSQL = true };
                secure.LoadFromSecureRegistry(key + @"\secure");
                Assert.Equal(props.ConnectionString, secure.ConnectionString);
                Assert.Equal("", secure.Password);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key);
            }
        }
    }
}
