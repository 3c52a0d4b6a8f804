using Microsoft.Win32;

namespace TallaRen.GalnoRen.ZalmefenCommon
{
    /// <summary>
    /// Reads and writes plain string values under a given root key.
    /// </summary>
    public static class UnsecureRegistry
    {
        /// <summary>
        /// Returns null when the key or the value is missing.
        /// </summary>
        public static string GetValue(RegistryKey root, string key, string name)
        {
            using (RegistryKey subKey = root.OpenSubKey(key))
            {
                return subKey == null ? null : subKey.GetValue(name) as string;
            }
        }

        /// <summary>
        /// A null value is stored as an empty one.
        /// </summary>
        public static void SetValue(RegistryKey root, string key, string name, string value)
        {
            using (RegistryKey subKey = root.CreateSubKey(key))
            {
                subKey.SetValue(name, value ?? string.Empty);
            }
        }
    }
}
