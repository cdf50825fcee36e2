using Autodesk.Revit.DB;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The material take-off schedule that the take-offs of assemblies copy, kept in
    /// MaterialTakeOffTemplate.xml.
    /// </summary>
    public class MaterialTakeOffTemplateConfigItem
    {
        private const string FileName = "MaterialTakeOffTemplate.xml";

        /// <summary>The kept configuration; a new one when there is none or it can't be read.</summary>
        public static MaterialTakeOffTemplateConfigItem GetConfig(Document doc)
        {
            try
            {
                string path = AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL ? AssemblyViewConfig.GetPathToMetricImperial(FileName) : FileName;
                if (ApplicationData.DeserializeXml(typeof(MaterialTakeOffTemplateConfigItem), path) is MaterialTakeOffTemplateConfigItem config) return config;
            }
            catch
            {
            }
            return new MaterialTakeOffTemplateConfigItem();
        }
    }
}
