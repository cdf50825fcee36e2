/*
 * Holds the export, marking and advanced CNC configurations for one document, plus the element
 * filters built from their rules. The constructor stores the document and, unless told not to,
 * loads default configurations and builds filters according to the globally selected saw type, so
 * Core.SawType must be set before construction. Per-element or per-layer overrides live in a
 * dictionary of nested configurations keyed by element unique id, and the lookup methods fall back
 * to this instance. Equality and hashing look only at the three configuration GUIDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CncWood.ExporterConfiguration.OrderFramesBy;
using ZenveFen.CncWood.BuisnessLogic.Providers;
using ZenveFen.Common.Filtering.Implementations.Filters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Common;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using Autodesk.Revit.DB;
using ZenveFen.Utilities;
using System.IO;
using ZenveFen.CncUtils;

namespace ZenveFen.CncWood.ExporterConfiguration
{
    public class FrameAnalyzerConfiguration : IEquatable<FrameAnalyzerConfiguration>
    {
        private DocumentContainer _docH;
        /// <summary>
        /// Both fillers are bound to the document given to the constructor; replacing DocH later
        /// does not rebuild them.
        /// </summary>
        private readonly MarkingConfigNamingPartsFiller _markingConfigNamingPartsFiller;
        private readonly FileNamingPartsFiller _fileNamingPartsFiller;

        public DocumentContainer DocH
        {
            get { return _docH; }
            set { _docH = value; }
        }

        public ExportConfiguration ExportConfig { get; set; }
        public MarkingConfigVM MarkingConfig { get; set; }
        public AdvancedConfigVM AdvancedConfig { get; set; }
        public IFilter<Element> FrameElementsFiltering { get; set; }
        public IFilter<Element> FrameDetailsFiltering { get; set; }
        /// <summary>
        /// Unlike the two filters above, which stay null unless matching rules exist, this starts
        /// as a non-null EmptyFilter and is only replaced when siding nailing rules are found.
        /// </summary>
        public IFilter<Element> NailingElementsFiltering { get; set; } = new EmptyFilter<Element>();
        /// <summary>
        /// This is a public field rather than a property; InitConfigs swaps this default for the
        /// advanced configuration's siding settings when those carry a layout.
        /// </summary>
        public SidingNailingConfig SidingNailingLayoutSettings = new SidingNailingConfig {LayoutSetting = SidingNailingConfig.CreateDefaultLayout()};
        /// <summary>
        /// Keys are element unique ids (Element.UniqueId or a sheet's ElementUID); GetConfigForPart
        /// and GetConfigForLayer read it, and nothing in this class fills it.
        /// </summary>
        public Dictionary<string, FrameAnalyzerConfiguration> SeparatePartsConfig { get; set; } = new Dictionary<string, FrameAnalyzerConfiguration>();

        /// <summary>
        /// Passing init as false skips loading, leaving ExportConfig, MarkingConfig and
        /// AdvancedConfig null until the caller sets them; Equals and GetHashCode still work then
        /// because null configs map to "-1".
        /// </summary>
        public FrameAnalyzerConfiguration(DocumentContainer docH, bool init = true)
        {
            _docH = docH;
            _markingConfigNamingPartsFiller = new MarkingConfigNamingPartsFiller(_docH);
            _fileNamingPartsFiller = new FileNamingPartsFiller(_docH);
            
            if (init)
            {
                InitConfigs();
            }
        }

        

        /// <summary>
        /// Order matters: the marking config's directory comes from ExportConfig, and the advanced
        /// config's name from ExportConfig.LinkedAdvancedConfig, so the export config must be
        /// loaded first.
        /// </summary>
        private void InitConfigs()
        {
            ExportConfig = ExportConfigRepository.GetDefaultConfigStatic();
            ExportConfig.DocH = _docH;
            MarkingConfig = MarkingConfigRepository.GetDefaultConfigStatic(ExportConfig.GetDirectoryByConfigName());

            // For EasyFrame, naming parts in the marking config and the file-naming parameters are
            // resolved against the current document, and the split-by parameter is looked up from
            // its stored GUID.
            if (Core.SawType == CncType.EasyFrame)
            {
                _markingConfigNamingPartsFiller.FillMarkingConfigNamingParts(MarkingConfig);
                ExportConfig.FileNamingConfigByParams.FileNamingByParams = _fileNamingPartsFiller.FillFileNamingParts(ExportConfig.FileNamingConfigByParams.FileNamingByParams);
                ExportConfig.FileNamingConfigByParams.SplitByParamInfo = _fileNamingPartsFiller.FindSplitByParameter(ExportConfig.FileNamingConfigByParams.SplitByParameterGuid);
            }

            // Advanced configurations are read from a "CNC Configurations" folder under the active
            // configurations location; without a linked advanced config the name passed is null.
            AdvancedConfig = AdvancedConfigRepository.GetDefaultConfigStatic(Path.Combine(Core.GetActiveConfigurationsLocation(), "CNC Configurations"), ExportConfig.LinkedAdvancedConfig?.SelectedConfigurationName);

            // collect filters
            if (!CollectionUtils.IsNullOrEmptyIList(MarkingConfig?.FilterRules?.Filters))
            {
                // Reached only when the marking config has at least one filter rule, so with no
                // rules FrameElementsFiltering keeps its null default.
                List<IFilterBy<Element, Parameter, object>> collectFrameElementAvailableFilters = FiltersProvider.CollectFrameElementAvailableFilters(_docH, true);

                FrameElementsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(MarkingConfig.FilterRules, collectFrameElementAvailableFilters);
            }

            // Detail filters are built only for Details2D; for other saw types
            // FrameDetailsFiltering stays null.
            if (Core.SawType == CncType.Details2D)
            {
                if (!CollectionUtils.IsNullOrEmptyIList(MarkingConfig?.FilterDetailsRules?.Filters))
                {
                    List<IFilterBy<Element, Parameter, object>> collectFrameElementAvailableFilters = FiltersProvider.CollectFrameDetailsAvailableFilters(_docH);

                    FrameDetailsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(MarkingConfig.FilterDetailsRules, collectFrameElementAvailableFilters);
                }
            }

            if (Core.SawType == CncType.Nailing || Core.SawType == CncType.NailingSheeting)
            {
                if (AdvancedConfig != null && AdvancedConfig.SidingNailingSettings != null)
                {
                    if (AdvancedConfig.SidingNailingSettings.FilterRules != null || AdvancedConfig.SheatingInteriorNailingSettings.FilterRules != null || AdvancedConfig.SheatingExteriorNailingSettings.FilterRules != null)
                    {
                        // Available filters are collected once and shared by the three nailing
                        // filters; each ConstructFilter call receives its own new list created by
                        // ToList.
                        List<IFilterBy<Element, Parameter, object>> collectFrameElementAvailableFilters = FiltersProvider.CollectFrameElementAvailableFilters(_docH, true);

                        // The siding filter is stored on this object, whereas the interior and
                        // exterior sheathing filters are stored on their own settings objects
                        // inside AdvancedConfig.
                        if (AdvancedConfig.SidingNailingSettings.FilterRules != null)
                        {
                            NailingElementsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(AdvancedConfig.SidingNailingSettings.FilterRules, 
                                collectFrameElementAvailableFilters.Select(x => x).ToList());
                        }

                        if (AdvancedConfig.SheatingInteriorNailingSettings.FilterRules != null)
                        {
                            AdvancedConfig.SheatingInteriorNailingSettings.NailingElementsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(
                                AdvancedConfig.SheatingInteriorNailingSettings.FilterRules,
                                collectFrameElementAvailableFilters.ToList());
                        }

                        if (AdvancedConfig.SheatingExteriorNailingSettings.FilterRules != null)
                        {
                            AdvancedConfig.SheatingExteriorNailingSettings.NailingElementsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(
                                AdvancedConfig.SheatingExteriorNailingSettings.FilterRules,
                                collectFrameElementAvailableFilters.ToList());
                        }
                    }

                    if (AdvancedConfig.SheatingInteriorNailingSettings.PartsFilterRules != null || AdvancedConfig.SheatingExteriorNailingSettings.PartsFilterRules != null)
                    {
                        // Parts filters draw from the frame-part filter set rather than the
                        // frame-element set used above.
                        List<IFilterBy<Element, Parameter, object>> collectFrameElementAvailableFilters = FiltersProvider.CollectFramePartAvailableFilters(_docH, true);

                        if (AdvancedConfig.SheatingInteriorNailingSettings.PartsFilterRules != null)
                        {
                            AdvancedConfig.SheatingInteriorNailingSettings.NailingPartsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(
                                AdvancedConfig.SheatingInteriorNailingSettings.PartsFilterRules,
                                collectFrameElementAvailableFilters.Select(x => x).ToList());
                        }

                        if (AdvancedConfig.SheatingExteriorNailingSettings.PartsFilterRules != null)
                        {
                            AdvancedConfig.SheatingExteriorNailingSettings.NailingPartsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(
                                AdvancedConfig.SheatingExteriorNailingSettings.PartsFilterRules,
                                collectFrameElementAvailableFilters.Select(x => x).ToList());
                        }
                    }

                    if (AdvancedConfig.SidingNailingSettings?.LayoutSetting != null)
                    {
                        SidingNailingLayoutSettings = AdvancedConfig.SidingNailingSettings;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the override registered under the element's UniqueId, otherwise this instance; a
        /// null element or any exception also yields this. For example, with an entry under "abc",
        /// an element whose UniqueId is "abc" gets that nested configuration.
        /// </summary>
        public FrameAnalyzerConfiguration GetConfigForPart(Element e)
        {
            try
            {
                if(e != null &&  SeparatePartsConfig.ContainsKey(e.UniqueId))
                    return SeparatePartsConfig[e.UniqueId];
            }
            catch
            {
               
            }

            return this;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FrameAnalyzerConfiguration);
        }

        /// <summary>
        /// Equality compares only the three configuration GUIDs. Filters and part overrides are
        /// ignored.
        /// </summary>
        public bool Equals(FrameAnalyzerConfiguration other)
        {
            // A missing config and a null GUID both become "-1", so two instances that both lack,
            // say, an advanced config still compare equal when the other GUIDs match.
            return other != null && (ExportConfig?.GUID ?? "-1") == (other.ExportConfig?.GUID ?? "-1") &&
                   (MarkingConfig?.GUID ?? "-1") == (other.MarkingConfig?.GUID ?? "-1") &&
                   (AdvancedConfig?.GUID ?? "-1") == (other.AdvancedConfig?.GUID ?? "-1");
        }

        public override int GetHashCode()
        {
            // Concatenating the same three GUID strings that Equals compares keeps equal instances
            // on equal hashes; for example, GUIDs "A" and "B" with no advanced config hash the
            // string "AB-1".
            return ((this.ExportConfig?.GUID ?? "-1") + (this.MarkingConfig?.GUID ?? "-1") + (this.AdvancedConfig?.GUID ?? "-1")).GetHashCode();
        }

        /// <summary>
        /// Returns the override of the first sheet, in list order, whose ElementUID is in
        /// SeparatePartsConfig; a null layer, no sheets, no matching sheet or an exception all
        /// return this instance.
        /// </summary>
        public FrameAnalyzerConfiguration GetConfigForLayer(ParsedLayerPaneling layer)
        {
            try
            {
                if (layer != null && !CollectionUtils.IsNullOrEmptyIList(layer.Sheets) &&
                    layer.Sheets.Any(sheat => SeparatePartsConfig.ContainsKey(sheat.ElementUID)))
                {
                    foreach (var sheat in layer.Sheets)
                    {
                        if (SeparatePartsConfig.ContainsKey(sheat.ElementUID))
                        {
                            return SeparatePartsConfig[sheat.ElementUID];
                        }
                    }
                }
            }
            catch 
            {

            }

            return this;
        }
    }
}
