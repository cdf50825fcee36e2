using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The title block that assembly sheets take, kept by its family and type name (and unique id)
    /// in SheetTemplate.xml.
    /// </summary>
    public class SheetTemplateConfigItem
    {
        private const string FileName = "SheetTemplate.xml";

        public string TitleBlockUID { get; set; } = "";

        public string TitleBlockName { get; set; } = "";

        public string TitleBlockFamilyName { get; set; } = "";

        /// <summary>The kept configuration; a new one (no title block) when there is none or it can't be read.</summary>
        public static SheetTemplateConfigItem GetConfig(Document doc)
        {
            try
            {
                string path = AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL ? AssemblyViewConfig.GetPathToMetricImperial(FileName) : FileName;
                if (ApplicationData.DeserializeXml(typeof(SheetTemplateConfigItem), path) is SheetTemplateConfigItem config) return config;
            }
            catch
            {
            }
            return new SheetTemplateConfigItem();
        }

        /// <summary>
        /// The title block of the document: the one of the unique id, else the one of the family and
        /// type name; null when the document has none of them.
        /// </summary>
        public FamilySymbol GetTitleBlockSymbol(Document doc)
        {
            List<FamilySymbol> titleBlocks = AssemblyViewSheetConfigItem.GetTitleBlocksFamilySymbols(doc);
            return titleBlocks?.FirstOrDefault(t => t.UniqueId == TitleBlockUID)
                   ?? titleBlocks?.FirstOrDefault(t => t.Name == TitleBlockName
                                                       && (string.IsNullOrWhiteSpace(TitleBlockFamilyName) || t.FamilyName == TitleBlockFamilyName));
        }
    }
}
