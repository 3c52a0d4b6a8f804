using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace TallaRen.GalnoRen.ZalmefenCommon
{
    /// <summary>
    /// Keeps string values under HKEY_CURRENT_USER encrypted at rest for the current user
    /// (ProtectedData), stored as binary values.
    /// </summary>
    public static class SecureRegistry
    {
        private static readonly RegistryKey Root = Registry.CurrentUser;

        /// <summary>
        /// Returns null when the key or the value is missing.
        /// </summary>
        public static string GetValue(string key, string name)
        {
            using (RegistryKey subKey = Root.OpenSubKey(key))
            {
                byte[] stored = subKey == null ? null : subKey.GetValue(name) as byte[];
                if (stored == null)
                    return null;
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(stored, null, DataProtectionScope.CurrentUser));
            }
        }

        /// <summary>
        /// A null value is stored as an empty one.
        /// </summary>
        public static void SetValue(string key, string name, string value)
        {
            byte[] stored = ProtectedData.Protect(Encoding.UTF8.GetBytes(value ?? string.Empty), null, DataProtectionScope.CurrentUser);
            using (RegistryKey subKey = Root.CreateSubKey(key))
            {
                subKey.SetValue(name, stored, RegistryValueKind.Binary);
            }
        }
    }
}
