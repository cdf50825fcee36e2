/*
 * Bundles the settings used for an assembly's views: a workshop configuration, its dimensioning
 * settings and its measure configurations, plus an optional assembly instance they apply to. The
 * parameterless constructor lets XmlSerializer create the object. Element carries XmlIgnore, so it
 * is neither written nor read and stays null after deserialization. The three-list constructor
 * chains to the full constructor with a null instance.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Repository.Common;
using ZenveFen.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class AssemblyViewInstanceConfig
    {
        public AssemblyViewInstanceConfig()
        {
            
        }

        public AssemblyViewInstanceConfig(DefaultWorkShopmanager configuration, List<SmartAssembliesSettingsVM> dimensionConfigurations, List<MeasureConfiguration> smartDimensionsConfigurations) : this(configuration, dimensionConfigurations, null, smartDimensionsConfigurations)
        {
        }


        public DefaultWorkShopmanager Configuration { get; set; }
        public List<SmartAssembliesSettingsVM> DimensionConfigurations { get; set; }
        public List<MeasureConfiguration> SmartDimensionsConfigurations { get; set; }

        public AssemblyViewInstanceConfig(DefaultWorkShopmanager configuration, List<SmartAssembliesSettingsVM> dimensionConfigurations, AssemblyInstance element, List<MeasureConfiguration> smartDimensionsConfigurations)
        {
            Configuration = configuration;
            DimensionConfigurations = dimensionConfigurations;
            Element = element;
            SmartDimensionsConfigurations = smartDimensionsConfigurations;
        }

        /// <summary>
        /// No constructor sets this flag, so it stays false unless a caller assigns it.
        /// </summary>
        public bool IsInstanceConfiguration { get; set; }

        [XmlIgnore]public AssemblyInstance Element { get; set; }
    }

}
