using System;
using System.Text;
using Microsoft.Win32;
using TallaRen.GalnoRen.ZalmefenCommon;
using Xunit;

namespace Tests.ZalmefenCommon
{
    [Collection("ZalmefenCommon")]
    public class ConnectionPropertiesTests
    {
        [Fact]
        public void SettingsSurviveBothRegistriesAndThePasswordIsMaskedAndEncrypted()
        {
            var props = new ConnectionProperties("srv", "sa", "secret", true, "Timex");
            Assert.Equal("Data Source=srv;Initial Catalog=Timex;Persist Security Info=True;User ID=sa;Password=secret", props.ConnectionString);
            Assert.Equal("Data Source=srv;Initial Catalog=Timex;Persist Security Info=True;User ID=sa;Password=********", props.ConnectionStringForLog);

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
                    var stored = (byte[])raw.GetValue("password");
                    Assert.DoesNotContain("secret", Encoding.UTF8.GetString(stored));
                }
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key);
            }
        }
    }
}
