/*
 * Caches the smart-assemblies dimensioning configurations under two fixed keys, one for calls that
 * pass a document and one for calls that don't. With a document, dimension types are also
 * initialized from it. Get builds an entry on its first request through CacheManager, and Refresh
 * rebuilds that entry and overwrites it. Loading reads base info from the workshop config
 * repository. When the repository holds no configurations, it adds a default taken from a library
 * XML file, or a blank placeholder when that file yields nothing.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    public static class SmartAssembliesCache
    {
        public static List<SmartAssembliesSettingsVM> GetAllDimensioningConfigsFull(Document doc = null)
        {
            if (doc != null)
            {
                // The key does not include the document, so once filled this entry is returned for
                // any later document until RefreshDimensioningConfigsCache replaces it.
                return CacheManager.Get("SmartAssembliesDimensionConfigurations",
                              () => { return GetAllDimensioningConfigsFullInner(doc); });
            }

            return CacheManager.Get("SmartAssembliesDimensionConfigurations-NoDimensionTypesFilled",
                          () => { return GetAllDimensioningConfigsFullInner(doc); });
        }

        public static void RefreshDimensioningConfigsCache(Document doc = null)
        {
            if (doc != null)
                CacheManager.Set("SmartAssembliesDimensionConfigurations",
                                      GetAllDimensioningConfigsFullInner(doc));
            else
                CacheManager.Set("SmartAssembliesDimensionConfigurations-NoDimensionTypesFilled",
                       GetAllDimensioningConfigsFullInner(doc));
        }

        private static List<SmartAssembliesSettingsVM> GetAllDimensioningConfigsFullInner(Document doc = null)
        {
            var repo = AssemblyWorkshopConfigRepository.GetRepository();
            var dimConfigs = repo.GetConfigBaseInfo();

            // The check is on repo.Configurations, not on dimConfigs, so the default is added only
            // when the repository itself is empty.
            if (!repo.Configurations.Any())
            {
                dimConfigs.Add(CreateDefaultConfiguration());
            }

            if (doc != null) ConfigManagerWorkShop.InitDimensionTypes(dimConfigs, doc);

            return dimConfigs;
        }

        private static SmartAssembliesSettingsVM CreateDefaultConfiguration()
        {
            var defaultConf = GetDefaultConfigurationFromLibrary();
            if (defaultConf != null)
            {
                // The library configuration is persisted with an empty argument; the placeholder
                // below uses "SelectConfiguration" and gets a display name telling the user to
                // pick one.
                defaultConf.Persist("");
            }
            else
            {
                defaultConf = new SmartAssembliesSettingsVM();
                defaultConf.Persist("SelectConfiguration");
                defaultConf.ConfigurationName = "-- Select Configuration --";
            }

            return defaultConf;
        }

        static SmartAssembliesSettingsVM GetDefaultConfigurationFromLibrary()
        {
            var path =
               Path.Combine(Path.Combine(ConfigAppDomain.GetComponentLibaryPath(), "Metric"),
                   "Example ConfigurationD.xml");

            // The as cast yields null if deserialization returns anything other than the settings
            // type, which sends CreateDefaultConfiguration to the placeholder branch.
            var emptyConfig =
                ApplicationData.DeserializeXml(typeof(SmartAssembliesSettingsVM), path) as SmartAssembliesSettingsVM;
            return emptyConfig;
        }
    }
}
