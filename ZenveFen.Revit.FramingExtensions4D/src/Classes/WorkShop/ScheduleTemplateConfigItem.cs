using Autodesk.Revit.DB;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The schedule settings of the part lists (or single-category schedules) of assemblies, kept in
    /// their own XML file (PartListTemplate.xml, ScheduleTemplate.xml).
    /// </summary>
    public class ScheduleTemplateConfigItem
    {
        /// <summary>The configuration kept in the file; a new one when there is none or it can't be read.</summary>
        public static ScheduleTemplateConfigItem GetConfig(Document doc, string fileName)
        {
            try
            {
                string path = AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL ? AssemblyViewConfig.GetPathToMetricImperial(fileName) : fileName;
                if (ApplicationData.DeserializeXml(typeof(ScheduleTemplateConfigItem), path) is ScheduleTemplateConfigItem config) return config;
            }
            catch
            {
            }
            return new ScheduleTemplateConfigItem();
        }
    }
}
