using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The views, schedules and sheet that assemblies get (one item each), how they are tagged and
    /// named, and the sheet template. Kept with the assembly configuration; the templates the items
    /// name are looked up in the document once it is read.
    /// </summary>
    public class AssemblyViewConfig : IRuleParameterExtendedProvider
    {
        /// <summary>As the page of the assembly views window's tree node, which the window tells by its type.</summary>
        [XmlIgnore]
        public string TAG { get; set; } = "AssemblyViews";

        [XmlIgnore]
        public string GroupName { get; set; }

        [XmlIgnore]
        public string DisplayName { get; set; }

        [XmlIgnore]
        public bool IsVisible { get; set; } = true;

        [XmlIgnore]
        public StudType StudsType { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>Whether metric and imperial documents keep their configurations in separate folders.</summary>
        public static bool ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL = false;

        public List<AssemblyViewConfigItem> AssemblyViewConfigItems { get; set; } = new List<AssemblyViewConfigItem>();

        public bool TagWithLeaders { get; set; }

        /// <summary>Whether the assembly gets a family instance at its centre of gravity.</summary>
        public bool InsertGravityPoint { get; set; }

        /// <summary>Whether the 3D views of the assembly take the orientation of their template.</summary>
        public bool Sync3DViewsOrientationFromTemplate { get; set; }

        /// <summary>Whether the front and back elevations of the frames' assemblies are swapped.</summary>
        public bool ReverseFrontBackViews { get; set; }

        public DetailViewNameModel DetailViewNameSettings { get; set; } = new DetailViewNameModel();

        public SheetTemplateConfigItem SheetConfig { get; set; } = new SheetTemplateConfigItem();

        [XmlIgnore]
        public Document Doc { get; set; }

        /// <summary>The file of the name in the configurations' folder of the document's unit system.</summary>
        public static string GetPathToMetricImperial(string fileName) =>
            Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), GLOBAL_PARAMETERS.CONF_PREFIX, fileName);

        /// <summary>
        /// The configuration of a document that has none yet: front and back elevations, section A and
        /// the plan detail of the frame, a 3D view, the part list and the material take-off, and the
        /// sheet that holds them, with the sheet template kept for the document.
        /// </summary>
        public static AssemblyViewConfig GetConfig(Document doc)
        {
            var config = new AssemblyViewConfig { Doc = doc, SheetConfig = SheetTemplateConfigItem.GetConfig(doc) };
            var kinds = new[]
            {
                RevitAssemblyViewType.ElevationFront, RevitAssemblyViewType.ElevationBack, RevitAssemblyViewType.DetailSectionA,
                RevitAssemblyViewType.PlanDetail, RevitAssemblyViewType.TreeDOrtho, RevitAssemblyViewType.SchedulePartList,
                RevitAssemblyViewType.ScheduleMaterialakeoff,
            };
            foreach (RevitAssemblyViewType kind in kinds)
                config.AssemblyViewConfigItems.Add(new AssemblyViewConfigItem(kind, true, kind.ToString()) { _doc = doc });
            config.AssemblyViewConfigItems.Add(new AssemblyViewSheetConfigItem(config.SheetConfig.GetTitleBlockSymbol(doc), RevitAssemblyViewType.Sheet, true, "Sheet", doc));
            return config;
        }

        /// <summary>After the configuration is read: it works in the document, and what the file lacked is made.</summary>
        public static void PostGet(AssemblyViewConfig config, Document doc)
        {
            config.Doc = doc;
            config.AssemblyViewConfigItems.ForEach(x => x?.SetDoc(doc));
            if (config.DetailViewNameSettings == null) config.DetailViewNameSettings = new DetailViewNameModel();
            if (config.SheetConfig == null) config.SheetConfig = SheetTemplateConfigItem.GetConfig(doc);
        }

        /// <summary>Adds items that make no view, so that the window shows as many rows as given.</summary>
        public void AddEmptyUpToCount(int count)
        {
            while (AssemblyViewConfigItems.Count < count)
                AssemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.Invalid, false, "") { _doc = Doc });
        }

        /// <summary>The view templates, sheets and schedules of the document, that items can name as their templates.</summary>
        public static List<ElementAndIdAndName> InitAllViewTemplates(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(View)).Cast<View>()
                .Where(v => v.IsTemplate || v is ViewSheet || v is ViewSchedule)
                .Select(v => new ElementAndIdAndName(v, v.Id, v.Name))
                .OrderBy(x => x.Name)
                .ToList();

        public void SetAllViewTemplates(Document doc)
        {
            List<ElementAndIdAndName> templates = InitAllViewTemplates(doc);
            AssemblyViewConfigItems.ForEach(x => x?.ViewTemplate?.SetAllViewTemplates(doc, templates, x.AssemblieViewType));
        }

        public void SetAllTagTemplates(Document doc)
        {
            List<ElementAndIdAndName> tags = TagTemplateConfigItem.GetAllTagTemplatesInDocument(doc);
            foreach (AssemblyViewConfigItem item in AssemblyViewConfigItems.Where(x => x != null))
            {
                item.TagTemplate?.SetAllTemplates(tags, doc);
                item.TagTemplateSecond?.SetAllTemplates(tags, doc);
                item.TagTemplateThird?.SetAllTemplates(tags, doc);
            }
        }

        public void SetAllDimensioningTemplates(Document doc) =>
            SetAllDimensioningTemplates(DimensioningConfigItem.GetAllDimensioningConfigs(doc));

        public void SetAllDimensioningTemplates(List<GuidAndName> dimensionConfigs) =>
            AssemblyViewConfigItems.ForEach(x => x?.DimensioningTemplate?.SetAllTemplates(dimensionConfigs));

        /// <summary>The dimensioning configurations of those given that the items use, each once.</summary>
        public List<SmartAssembliesSettingsVM> GetDistinctDimensionConfigs(List<SmartAssembliesSettingsVM> dimensioningConfigs) =>
            dimensioningConfigs.Where(c => AssemblyViewConfigItems.Any(x => x?.DimensioningTemplate?.DimensioningGUID?.GUID == c.GUID))
                .GroupBy(c => c.GUID).Select(g => g.First()).ToList();

        /// <summary>The item that the view (of an assembly, or a free section view) was made by; null for a view made by none.</summary>
        public AssemblyViewConfigItem GetViewParameters(View view) =>
            view == null ? null : AssemblyViewConfigItems.FirstOrDefault(x => x != null && UniqueComparer.IsEqual(x, view));

        /// <summary>
        /// Whether a view can be told which item it was made by: no two items that make views are
        /// alike (the same kind of view, template and number; sheets that add nothing to their number).
        /// </summary>
        public bool IsAllItemsUniquelyComparable(Document doc, string configurationName)
        {
            Func<AssemblyViewConfigItem, AssemblyViewConfigItem, Document, bool> isEqual = UniqueComparer.GetComparer();
            List<AssemblyViewConfigItem> made = AssemblyViewConfigItems.FindAll(x => x != null && x.IsCreateViewOrCreateFreeView());
            for (int i = 0; i < made.Count; i++)
                for (int j = i + 1; j < made.Count; j++)
                    if (isEqual(made[i], made[j], doc))
                        return false;
            return true;
        }

        /// <summary>Whether the front and back elevations of the host's assembly are swapped.</summary>
        public bool GetReverseFrontBackViews(FramingHost frameHost) => ReverseFrontBackViews;

        /// <summary>The views (and schedules) placed on a template sheet, which the assembly's sheets copy.</summary>
        public List<View> GetAllViewsToCopyToNewSheet(ViewSheet templateSheet, Document doc)
        {
            var views = templateSheet.GetAllPlacedViews().Select(doc.GetElement).OfType<View>().ToList();
            views.AddRange(new FilteredElementCollector(doc, templateSheet.Id).OfClass(typeof(ScheduleSheetInstance))
                .Cast<ScheduleSheetInstance>().Select(s => doc.GetElement(s.ScheduleId)).OfType<View>());
            return views;
        }

        /// <summary>Whether the copying of the template sheets is given up: a template sheet is no longer in the document.</summary>
        public static bool CheckSheetTemplates(Document doc, List<ViewSheet> templateSheets) =>
            templateSheets.Any(s => s == null || !s.IsValidObject || s.Document != doc);
    }
}
