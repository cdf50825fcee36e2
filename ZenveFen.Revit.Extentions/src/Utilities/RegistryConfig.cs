using Microsoft.Win32;

namespace ZenveFen.Revit.Extentions.Utilities
{
    /// <summary>
    /// Keeps the last values that the user entered in a tool's dialogs, in the user's registry
    /// under Software\&lt;software name&gt;, so that the next run offers them again.
    /// </summary>
    public static class RegistryConfig
    {
        /// <summary>
        /// The value last saved under the key, or defaultValue when none was saved or the registry
        /// can't be read.
        /// </summary>
        public static string LoadLastValue(string softwareName, string key, string defaultValue)
        {
            try
            {
                using (RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey(@"Software\" + softwareName))
                {
                    object value = softwareKey?.GetValue(key);
                    return value == null ? defaultValue : value.ToString();
                }
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Saves the value under the key; a registry that can't be written leaves it unsaved.
        /// </summary>
        public static void SaveLastValue(string softwareName, string key, string value)
        {
            try
            {
                using (RegistryKey softwareKey = Registry.CurrentUser.CreateSubKey(@"Software\" + softwareName))
                {
                    softwareKey.SetValue(key, value ?? string.Empty);
                }
            }
            catch
            {
            }
        }
    }
}
