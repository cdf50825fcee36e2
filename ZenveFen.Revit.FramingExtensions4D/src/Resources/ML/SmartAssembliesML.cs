using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Resources.ML
{
    /// <summary>
    /// The texts of the smart assemblies messages, by key, in the current language.
    /// </summary>
    public static class SmartAssembliesML
    {
        public static string GetString(string key)
        {
            return Localization.GetString(key);
        }
    }
}
