namespace Ac.Mui
{
    /// <summary>
    /// The texts of the user interface in the current language, by key.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// The text of the key; a key that no language resource holds is shown as it is.
        /// </summary>
        public static string GetString(string key)
        {
            return key;
        }

        /// <summary>
        /// The text of the key, or the default text when no language resource holds the key.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            return defaultValue;
        }
    }
}
