/*
 * Builds AssemblyViewInstanceConfig objects from a workshop configuration. Create passes every
 * dimensioning config through the configuration's GetDistinctDimensionConfigs and attaches an
 * empty measure list. CreateInstanceConfiguration reads the configuration name stored on an
 * assembly. It returns null when WorkShopmanagerBase has no configuration under that name, and
 * otherwise calls Create with the cached dimensioning list.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class AssemblyViewInstanceConfigFactory
    {
        public AssemblyViewInstanceConfigFactory()
        {
            
        }

        public AssemblyViewInstanceConfig Create(DefaultWorkShopmanager workshopConf, List<SmartAssembliesSettingsVM> allSaDimensioningConfigs)
        {
            // The measure list starts empty, so the result carries no smart-dimension
            // configurations until a caller fills it.
            List<MeasureConfiguration> list = new List<MeasureConfiguration>();
            var dimensionConfigs = workshopConf.AssemblyViewsConfig.GetDistinctDimensionConfigs(allSaDimensioningConfigs);

            return new AssemblyViewInstanceConfig(workshopConf, dimensionConfigs, list);
        }

        public AssemblyViewInstanceConfig CreateInstanceConfiguration(AssemblyInstance assembly)
        {
            var assemblyInfo = AssemblyInfo.Get(assembly);
            var config = WorkShopmanagerBase.Get(assemblyInfo.ConfigurationName);
            if (config == null)
            {
                return null;
            }

            // No document is passed here, so the cache entry whose dimension types are not filled
            // is the one used.
            return Create(config, SmartAssembliesCache.GetAllDimensioningConfigsFull());
        }
    }
}
