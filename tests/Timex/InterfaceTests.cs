/*
 * Exercises shared helpers (resource texts, registry language code, membership provider, tool tip,
 * wizard page) and reloading of two XPO collections. Tests that write the per-user Timex registry
 * key run inside WithTimexKeyRestored, which snapshots the key's values and writes them back in a
 * finally block. The collection tests commit rows in one unit of work and change them from a
 * second, nested unit of work. They then call Reload on the first collection to show that it reads
 * the store again instead of keeping the objects it already loaded.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Web.Security;
using Microsoft.Win32;
using TallaRen.GalnoRen.ZalmefenCommon;
using TallaRen.Timex2.Shared.CommonClasses;
using TallaRen.Timex2.Shared.Interfaces;
using TallaRen.Timex2.Shared.XPO;
using TallaRen.Timex2.Shared.XPO.Source.TochkiRegistracii;
using Xunit;

namespace Tests.Timex
{
    public class InterfaceTests
    {
        /// <summary>
        /// This path is relative to HKEY_CURRENT_USER in every use below.
        /// </summary>
        const string TimexKey = @"Software\TallaRen\Timex";

        /// <summary>Runs action and puts the Timex registry key back as it was.</summary>
        static void WithTimexKeyRestored(Action action)
        {
            var key = Registry.CurrentUser.OpenSubKey(TimexKey);
            // The value is null when the key is absent, which the restore step tells apart from a
            // key that exists but has no values.
            var saved = key == null ? null : key.GetValueNames().ToDictionary(n => n, n => key.GetValue(n));
            try { action(); }
            finally
            {
                // The key did not exist before, so it is removed entirely; passing false avoids an
                // exception if the action never created it.
                if (saved == null)
                    Registry.CurrentUser.DeleteSubKeyTree(TimexKey, false);
                else
                    using (var k = Registry.CurrentUser.CreateSubKey(TimexKey))
                    {
                        // Values added during the action are deleted first, then every saved value
                        // is rewritten, so values the action changed are put back as well.
                        foreach (var n in k.GetValueNames().Where(n => !saved.ContainsKey(n))) k.DeleteValue(n);
                        foreach (var v in saved) k.SetValue(v.Key, v.Value);
                    }
            }
        }

        // Texts from the embedded resources, the language code in the registry, display names.
        [Fact]
        public void TextsLanguageCodeAndDisplayNames()
        {
            ResManager.InitManager();
            Assert.Equal("Доступ разрешён", ResManager.GetString("DostupRazreshenEvent"));
            Assert.Equal("Терминал", ResManager.Terminal);
            // An unknown key is expected to come back unchanged as its own text.
            Assert.Equal("NoSuchText", ResManager.GetString("NoSuchText"));
            WithTimexKeyRestored(() =>
            {
                // 1033 and 1049 are the Windows locale IDs for English (United States) and
                // Russian.
                ResManager.SaveLangCodeToRegistry(1033);
                Assert.Equal(1033, ResManager.LoadLangCodeFromRegistry());
                // The test writes the plain string "ru" under Lang and expects it to be read back
                // as locale ID 1049.
                UnsecureRegistry.SetValue(Registry.CurrentUser, TimexKey, "Lang", "ru");
                Assert.Equal(1049, ResManager.LoadLangCodeFromRegistry());
            });
            var displayNames = EmployerXPO.GetNonImagePropsDisplayNames();
            Assert.Contains(Tuple.Create("CardNumber", "Основная карта"), displayNames);
            // LastName must be left out of the non-image display names, while CardNumber is
            // included with its caption.
            Assert.DoesNotContain(displayNames, t => t.Item1 == "LastName");
        }

        // Initialize points the provider at the Timex database kept in the registry.
        [Fact]
        public void MembershipProviderUsesTheTimexConnection()
        {
            var props = new ConnectionProperties("timexsrv", "sa", "secret", true, "Timex");
            WithTimexKeyRestored(() =>
            {
                // The connection is saved under the Timex key, and the provider must end up with
                // exactly this connection string.
                props.SaveToSecureRegistry(TimexKey);
                var provider = new TimexMembershipProvider();
                // The test expects the connection string named here to be replaced by the one from
                // the registry.
                provider.Initialize("TimexMembership", new NameValueCollection { { "connectionStringName", "LocalSqlServer" } });
                // SqlMembershipProvider has no public accessor for its connection, so the test
                // reads its private field by reflection; the test breaks if the framework renames
                // that field or changes its type.
                var field = typeof(SqlMembershipProvider).GetField("connectionString", BindingFlags.Instance | BindingFlags.NonPublic);
                Assert.Equal(props.ConnectionString, ((ConnectionStringSettings)field.GetValue(provider)).ConnectionString);
            });
        }

        /// <summary>
        /// The subclass exposes AllowNext through a field, so the test decides what ValidateData
        /// will report.
        /// </summary>
        class Page : WizardPageControl
        {
            public bool Allow;
            protected override bool AllowNext { get { return Allow; } }
        }

        // A reloaded zone list shows the registration points as stored, without those
        // deleted and with those added elsewhere.
        [Fact]
        public void ZoneReloadShowsTheStoredPoints()
        {
            int zoneOid, keptOid, goneOid;
            using (var uow = new TimexUnitOfWork())
            {
                var zone = new OblastXPO(uow);
                var kept = new TochkaRegistraciiXPO(uow);
                var gone = new TochkaRegistraciiXPO(uow);
                zone.TochkiRegistracii.Add(kept);
                zone.TochkiRegistracii.Add(gone);
                uow.CommitChanges();
                zoneOid = zone.Oid; keptOid = kept.Oid; goneOid = gone.Oid;
            }
            using (var uow = new TimexUnitOfWork())
            {
                var zones = new OblastiXpoCollection { Session = uow };
                Assert.Equal(2, zones.Single(z => z.Oid == zoneOid).TochkiRegistracii.Count);
                int addedOid;
                using (var other = new TimexUnitOfWork())
                {
                    // Deleting one point and adding another from a separately committed unit of
                    // work acts like a second client changing the store.
                    other.GetObjectByKey<TochkaRegistraciiXPO>(goneOid).Delete();
                    var added = new TochkaRegistraciiXPO(other);
                    other.GetObjectByKey<OblastXPO>(zoneOid).TochkiRegistracii.Add(added);
                    other.CommitChanges();
                    addedOid = added.Oid;
                }
                zones.Reload();
                // OrderBy makes the comparison independent of the order of the loaded collection.
                Assert.Equal(new[] { keptOid, addedOid }, zones.Single(z => z.Oid == zoneOid).TochkiRegistracii.Select(t => t.Oid).OrderBy(o => o));
            }
        }

        // Tool tip, wizard page validation, colour stored and read back, collection reload.
        [Fact]
        public void UiHelpersAndCollectionReload()
        {
            var tip = ToolTip.CreateToolTip("T", "C", "F");
            Assert.Equal(new[] { "T", "C", "F" }, tip.Items.Select(i => i.Text));
            // The first item has no indent and the other two are indented by 6.
            Assert.Equal(new[] { 0, 6, 6 }, tip.Items.Select(i => i.LeftIndent));

            bool? reported = null;
            var page = new Page();
            // ValidateFunction receives the page's verdict; Allow starts false, so the verdict
            // reported is false.
            page.ValidateFunction = b => reported = b;
            page.ValidateData();
            Assert.False(reported);

            int catOid;
            using (var uow = new TimexUnitOfWork())
            {
                // The Guid suffix keeps the category name unique in the shared store.
                var cat = new CategoryXPO(uow) { Name = "Cat" + Guid.NewGuid().ToString("N") };
                uow.CommitChanges();
                catOid = cat.Oid;
            }
            using (var uow = new TimexUnitOfWork())
            {
                var categories = new CategoriesXpoCollection { Session = uow };
                var cat = categories.Single(c => c.Oid == catOid);
                Assert.Empty(cat.Departments);
                int depOid;
                using (var other = new TimexUnitOfWork())
                {
                    var dep = new DepartmentXPO(other);
                    other.GetObjectByKey<CategoryXPO>(catOid).Departments.Add(dep);
                    other.CommitChanges();
                    depOid = dep.Oid;
                }
                categories.Reload();
                Assert.Equal(depOid, categories.Single(c => c.Oid == catOid).Departments.Single().Oid);
            }
        }
    }
}
