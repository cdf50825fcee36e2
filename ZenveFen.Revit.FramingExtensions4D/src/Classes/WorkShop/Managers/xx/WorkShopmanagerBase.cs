using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    /// <summary>
    /// The base of the assembly (workshop drawing) configurations: the sheet, schedule, take-off
    /// and tag templates that the assemblies' views take.
    /// </summary>
    public abstract class WorkShopmanagerBase : XmlConfigutationSimpleBase
    {
        public abstract SheetTemplateConfigItem SheetConfig { get; set; }

        public abstract ScheduleTemplateConfigItem ScheduleConfig { get; set; }

        public abstract MaterialTakeOffTemplateConfigItem TakeOffConfig { get; set; }

        public abstract TagTemplateConfigItem TagConfig { get; set; }

        /// <summary>The configuration of the name, read for the current document; null when there is none.</summary>
        public static DefaultWorkShopmanager Get(string configurationName) =>
            AssemblyViewConfigRepository.GetConfigByName(GLOBAL_SETTINGS.DocumentStatic, configurationName);
    }
}
