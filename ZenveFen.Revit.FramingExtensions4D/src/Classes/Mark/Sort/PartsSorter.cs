/*
 * Assigns sort marks to parts whose original category matches the current tool's host category. It
 * uses the document's default numbering setup, shows a cancellable progress window, and collects
 * the matching parts. Each selected configuration in the parts group is then applied in list
 * order. When none is selected, a single configuration file from the component library is applied
 * instead. Exceptions during sorting are swallowed, and any shown progress window is hidden in the
 * finally block.
 */
using System.Collections.Generic;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using System.IO;
using System.Linq;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort {
    public class PartsSorter {
        private readonly Document _doc;

        private readonly NumberingSetupConfiguration _numberingSetupConfiguration;
        private readonly string _progressCaption;

        /// <summary>
        /// The public constructor loads the default numbering setup item from the document's
        /// repository.
        /// </summary>
        public PartsSorter(Document  doc) : this(doc, NumberingSetupRepository.GetRepository(doc).GetDefaultConfigItem()) {

        }

        private PartsSorter(Document doc, NumberingSetupConfiguration numberingSetupConfiguration) {
            _doc = doc;
            _numberingSetupConfiguration = numberingSetupConfiguration;
            _progressCaption = FramingLocalizationUtils.GetString("globalCaptionPartsSortMark");
        }

        /// <summary>
        /// With no numbering setup loaded, it reports Succeeded without sorting anything. A
        /// progress window is opened only if none is shown yet, and exceptions still end in
        /// Succeeded.
        /// </summary>
        public Autodesk.Revit.UI.Result Proccess() {
            if (_numberingSetupConfiguration != null) {
                if (!Ac.ProgressBar.Progress.IsShown) {
                    Ac.ProgressBar.Progress.Show(_progressCaption, true);
                    Ac.ProgressBar.Progress.ShowCancelButton();
                }

                try {
                    if (ApplySortMarkConfigurations(_numberingSetupConfiguration.SortParts, BuiltInCategory.OST_Parts, GetAllProjectParts(_doc)) == Autodesk.Revit.UI.Result.Cancelled) {
                        return Autodesk.Revit.UI.Result.Cancelled;
                    }
                } catch {
                    //ignored
                } finally {
                    if (Ac.ProgressBar.Progress.IsShown) {
                        Ac.ProgressBar.Progress.Hide(true);
                    }
                }
            }
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Parts are matched on DPART_ORIGINAL_CATEGORY_ID equal to the tool's category id, so only
        /// parts made from that category's elements are returned, and element types are excluded.
        /// </summary>
        private List<Element> GetAllProjectParts(Document doc) {
            ParameterValueProvider pvp = new ParameterValueProvider(new ElementId(BuiltInParameter.DPART_ORIGINAL_CATEGORY_ID));
            FilterNumericEquals evaluator = new FilterNumericEquals();
            FilterRule paraRule = new FilterElementIdRule(pvp, evaluator, new ElementId(GLOBAL_STATE.GetBuiltinCategoryOfTool()));
            
            ElementParameterFilter filter = new ElementParameterFilter(paraRule);

            return new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_Parts)
                .WhereElementIsNotElementType()
                .WherePasses(filter).ToList();
        }

       



        /// <summary>
        /// Each selected configuration is looked up by GUID and then, failing that, by stored name.
        /// A configuration found by neither lookup is skipped. Every configuration runs over the
        /// full part list, one after another. With no parts, nothing is done.
        /// </summary>
        private  Autodesk.Revit.UI.Result ApplySortMarkConfigurations(SortElementsBySortMarkConfiguration groupOfSortMarkConfigurations, BuiltInCategory bic, List<Element> hosts) {
            if (groupOfSortMarkConfigurations.Items.Any(x => x.IsSelected) && hosts.Any()) {
                SMConfigRepository smConfigRepository = new SMConfigRepository(_numberingSetupConfiguration.LinkToSortMark.GetPath(), Category.GetCategory(_doc, bic), "", false, true, SmConfigType.SmForFoundation);

                foreach (PersistableConfigurationSelectItemModel activeConfiguration in groupOfSortMarkConfigurations.Items.Where(x => x.IsSelected)) {
                    DeserializedObjectFromFile<SMConfig> smConfig = smConfigRepository.Configurations.FirstOrDefault(x => x.Item.ConfigurationGUID == activeConfiguration.Item.Id);
                    if (smConfig == null) {
                        smConfig = smConfigRepository.Configurations.FirstOrDefault(x => x.Item.ConfigurationName == activeConfiguration.Item.Name);
                    }

                    SortMark(hosts, smConfig?.Item);
                }
            }

            //if sort marks for all sections were not selected then sort by configuration from file associated with tool if it exists
            if (hosts.Any() && !groupOfSortMarkConfigurations.Items.Any(x => x.IsSelected))  {
                SortByConfigurationInLibrary(hosts);
            }
            return Autodesk.Revit.UI.Result.Succeeded;
        }


        /// <summary>
        /// Null configurations are ignored. For a configuration named "A" the status reads the
        /// progress caption, then ". ", then "A" in quotes. A copy of the list is passed to the
        /// numbering call.
        /// </summary>
        private void SortMark(List<Element> hosts, SMConfig smConfig) {
            if (smConfig != null) {
                ProgressUtilities.SetStatus(_progressCaption + ". " + $"\"{smConfig.ConfigurationName}\"");
                List<Element> notSortedElements = new List<Element>();
                SMNumbering.SortMarkElements(hosts.ToList(), smConfig, ref notSortedElements);
            }
        }


        private void SortByConfigurationInLibrary(List<Element> hosts) {
            SMConfig config = GetDefaultConfigFromLibrary();
            if (config != null) {
                SortMark(hosts, config);
            }
        }

        /// <summary>
        /// The file is read from the metric or imperial component library. Any failure returns
        /// null, and the caller then skips sorting.
        /// </summary>
        private static SMConfig GetDefaultConfigFromLibrary() {
            SMConfig config = null;
            try {
                SMConfigRepository smConfigRepository = new SMConfigRepository();
                config = smConfigRepository.DeserializeSingleSmConfigurationFromPath(Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "PelreLia.Revit.BID.SortMark.Config.SMConfig-Parts-FM SortMark.xml"));
            } catch {}
            return config;
        }
    }
}
