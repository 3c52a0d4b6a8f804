// Stand-in for the DevExpress DXDisplayName attribute (System.ComponentModel): a display name taken
// from the .resources embedded in the assembly of resourceFinder whose name ends in resourceFile;
// when nothing holds the key, the display name is the key itself. DevExpress.Xpo.DXDisplayNameAttribute (Xpo/Attributes.cs)
// is the same attribute under the name the model files reach through "using DevExpress.Xpo;".
using System.Globalization;
using System.Linq;
using System.Resources;

namespace System.ComponentModel
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class DXDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly Type resourceFinder;
        private readonly string resourceFile;
        private readonly string resourceName;

        public DXDisplayNameAttribute(Type resourceFinder, string resourceFile, string resourceName)
        {
            this.resourceFinder = resourceFinder;
            this.resourceFile = resourceFile;
            this.resourceName = resourceName;
        }

        public override string DisplayName
        {
            get
            {
                var assembly = resourceFinder.Assembly;
                var baseNames = assembly.GetManifestResourceNames()
                    .Where(n => n.EndsWith("." + resourceFile + ".resources", StringComparison.Ordinal))
                    .Select(n => n.Substring(0, n.Length - ".resources".Length));
                foreach (var baseName in baseNames)
                {
                    var text = new ResourceManager(baseName, assembly).GetString(resourceName, CultureInfo.CurrentUICulture);
                    if (text != null)
                        return text;
                }
                return resourceName;
            }
        }
    }
}
