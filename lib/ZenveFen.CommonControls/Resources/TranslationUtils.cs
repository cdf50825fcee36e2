namespace ZenveFen.CommonControls.Resources
{
    /// <summary>
    /// The translated texts that the common controls show, from the string tables of the loaded
    /// assemblies (see Ac.Mui.Localization).
    /// </summary>
    public static class TranslationUtils
    {
        /// <summary>
        /// The text of the key in the current language; a key that no table holds is shown as it is.
        /// </summary>
        public static string GetString(string key)
        {
            return Ac.Mui.Localization.GetString(key);
        }
    }
}
