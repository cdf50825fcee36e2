using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Ac.Mui
{
    /// <summary>
    /// The texts of the user interface in the current language, by key. Each product assembly keeps
    /// its texts in its string table, &lt;assembly name&gt;.Properties.Resources; the caller's table is
    /// read first, then those of the other assemblies loaded.
    /// </summary>
    public static class Localization
    {
        private static readonly Dictionary<Assembly, ResourceManager> Tables = new Dictionary<Assembly, ResourceManager>();

        /// <summary>The two-letter language of the texts; "en" unless a tool sets another.</summary>
        public static string Language { get; set; } = "en";

        /// <summary>When set, the keys are shown in place of the texts, to find where a text comes from.</summary>
        public static bool DebugMode { get; set; }

        /// <summary>
        /// The text of the key; a key that no string table holds is shown as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key)
        {
            return Lookup(Assembly.GetCallingAssembly(), key) ?? key;
        }

        /// <summary>
        /// The text of the key, or the default text when no string table holds the key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, string defaultValue)
        {
            return Lookup(Assembly.GetCallingAssembly(), key) ?? defaultValue;
        }

        /// <summary>
        /// The text of the key with the values put in its places ({0}, {1}...); a key that no
        /// string table holds is shown as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, object[] args)
        {
            string text = Lookup(Assembly.GetCallingAssembly(), key) ?? key;
            return args == null || args.Length == 0 || text == null ? text : string.Format(CultureInfo.CurrentCulture, text, args);
        }

        private static string Lookup(Assembly caller, string key)
        {
            if (string.IsNullOrEmpty(key) || DebugMode) return null;

            CultureInfo culture = GetCulture();
            string text = Find(caller, key, culture);
            if (text != null) return text;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                text = Find(assembly, key, culture);
                if (text != null) return text;
            }
            return null;
        }

        private static CultureInfo GetCulture()
        {
            try
            {
                return CultureInfo.GetCultureInfo(Language ?? "en");
            }
            catch (CultureNotFoundException)
            {
                return CultureInfo.InvariantCulture;
            }
        }

        private static string Find(Assembly assembly, string key, CultureInfo culture)
        {
            ResourceManager table;
            lock (Tables)
            {
                if (!Tables.TryGetValue(assembly, out table))
                {
                    string name = assembly.GetName().Name + ".Properties.Resources";
                    bool hasTable = !assembly.IsDynamic && Array.IndexOf(assembly.GetManifestResourceNames(), name + ".resources") >= 0;
                    table = hasTable ? new ResourceManager(name, assembly) : null;
                    Tables[assembly] = table;
                }
            }
            if (table == null) return null;
            try
            {
                return table.GetString(key, culture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }
}
