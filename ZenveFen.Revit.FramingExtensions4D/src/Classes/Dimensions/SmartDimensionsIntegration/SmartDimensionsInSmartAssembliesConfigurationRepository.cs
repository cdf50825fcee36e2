using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.Model;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    /// <summary>
    /// The smart dimensions configurations that the assemblies' shop drawing settings can name:
    /// those saved in the smart dimensions folder of the current unit system.
    /// </summary>
    public static class SmartDimensionsInSmartAssembliesConfigurationRepository
    {
        /// <summary>
        /// Each saved configuration by its name and id; an empty list when the folder holds none or
        /// can't be read.
        /// </summary>
        public static List<DisplayModel<ConfigurationNameAndGuid>> LoadAvailableConfigurations()
        {
            try
            {
                return new ConfigurationFileRepository<MeasureConfiguration>(SmartDimensionConfigurationRepository.GetPath())
                    .Get()
                    .Select(x => new DisplayModel<ConfigurationNameAndGuid>(x.ID.ToString(), x.Name, new ConfigurationNameAndGuid(x.Name, x.ID.ToString())))
                    .ToList();
            }
            catch
            {
                return new List<DisplayModel<ConfigurationNameAndGuid>>();
            }
        }
    }
}
