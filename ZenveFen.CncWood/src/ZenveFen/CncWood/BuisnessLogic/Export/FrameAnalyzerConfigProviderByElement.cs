/*
 * Turns a Revit element into a ready CNC frame-analysis setup. The constructor loads the export
 * and advanced configuration lists from the active configurations location and adds a placeholder
 * entry when a repository reports no configurations. Provide(Element) reads a configuration name
 * from the element's instance or type parameter, finds the export configuration with that exact
 * name and hands it to Provide(ExportConfiguration). That overload builds a
 * FrameAnalyzerConfiguration from the marking and advanced configurations, with filters chosen by
 * Core.SawType. Lists of available filters are collected on first need and kept in fields for
 * later calls; both overloads return null instead of throwing.
 */
#region NAMESPACES

using Autodesk.Revit.DB;
using ZenveFen.CncWood.BuisnessLogic.Providers;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Utilities;

#endregion

namespace ZenveFen.CncWood.BuisnessLogic.Export
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    #region CLASS FrameAnalyzerConfigProviderByElement

    /// <summary>
    /// The constructor reads both repositories and may persist default entries, so build one
    /// instance per document and reuse it rather than one per element.
    /// </summary>
    public class FrameAnalyzerConfigProviderByElement
    {
        #region Fields

        private string _pathToConfigs;
        private string _pathToAdvancedConfigs;
        private DocumentContainer _docH;
        /// <summary>
        /// Parameter names looked up on each element to find the configuration name.
        /// </summary>
        private List<string> _configurarionParameterNames;

        private ExportConfigRepository _exportConfigurationRepository;
        private AdvancedConfigRepository _advancedConfigRepository;

        /// <summary>
        /// Searched by name in Provide(Element); it can hold a default entry that exists only in
        /// memory if persisting it failed.
        /// </summary>
        private List<ExportConfiguration> _exportConfigs;
        private List<AdvancedConfigVM> _advancedConfigs;

        /// <summary>
        /// The three available-filter lists below stay null until a configuration first needs them,
        /// then are kept for the life of this instance, all tied to _docH.
        /// </summary>
        private List<IFilterBy<Element, Parameter, Object>> _availableFilters;
        private List<IFilterBy<Element, Parameter, Object>> _availablepartsFilters;
        private List<IFilterBy<Element, Parameter, Object>> _availableDetailsFilters;

        private MarkingConfigNamingPartsFiller _markingConfigNamingPartsFiller;
        private FileNamingPartsFiller _fileNamingPartsFiller;

        #endregion

        #region Constructor

        /// <summary>
        /// The advanced configuration path is derived from _pathToConfigs, so the export repository
        /// section must run first.
        /// </summary>
        public FrameAnalyzerConfigProviderByElement(DocumentContainer docH, List<string> configurarionParameterNames)
        {
            _docH = docH;
            _configurarionParameterNames = configurarionParameterNames;
            // A null or empty list falls back to the two built-in parameter names below.
            if (CollectionUtils.IsNullOrEmptyIList(_configurarionParameterNames)) 
            {
                _configurarionParameterNames = new List<string> { "CNC Export Configuration", "CNC Configuration" };
            }

            _markingConfigNamingPartsFiller = new MarkingConfigNamingPartsFiller(_docH);
            _fileNamingPartsFiller = new FileNamingPartsFiller(_docH);

            _pathToConfigs = Core.GetActiveConfigurationsLocation();

            _exportConfigurationRepository = new ExportConfigRepository(_pathToConfigs);
            _exportConfigs = _exportConfigurationRepository.GetConfigBaseInfo(false);
            // If Configurations is null, null == 0 is false, so no default is added; only an empty
            // collection triggers it.
            if(_exportConfigurationRepository.Configurations?.Count() == 0) 
            {
                var defaultConfig = new ExportConfiguration() { IsPredefinedConfig = true , ConfigurationName = "Default Configuration" };
                // A failure to persist is ignored, but the default is still added to the in-memory
                // list, so elements naming "Default Configuration" still resolve.
                try { defaultConfig.Persist("Default Configuration"); } catch { }
                _exportConfigs.Add(defaultConfig);
            }

            _pathToAdvancedConfigs = Path.Combine(_pathToConfigs, "CNC Configurations");

            _advancedConfigRepository = new AdvancedConfigRepository(_pathToAdvancedConfigs);
            _advancedConfigs = _advancedConfigRepository.GetConfigBaseInfo(false);
            // Same empty-only check as above, but Persist here is not wrapped, so an exception
            // from it leaves the constructor.
            if(_advancedConfigRepository.Configurations?.Count() == 0) 
            {
                var defaultConfig = new AdvancedConfigVM() { ConfigurationName = "-- Select Configuration --" };
                defaultConfig.Persist("SelectConfiguration", _pathToConfigs);
                _advancedConfigs.Add(defaultConfig);
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        ///     Analyze config element parameter
        /// </summary>
        /// <param name="element">element to analyze</param>
        /// <returns>FrameAnalyzerConfiguration object</returns>
        public FrameAnalyzerConfiguration Provide(Element element)
        {
            FrameAnalyzerConfiguration result = null;

            try
            {
                // A missing parameter or value yields string.Empty, which the next check treats as
                // no configuration.
                string configName = ParameterUtils.GetParameterValueAsStringNotNullable(
                                            ParameterUtils.GetParameter_InstanceOrType(element, _configurarionParameterNames),
                                            string.Empty);

                // A blank name returns null without consulting the configuration list.
                if(!string.IsNullOrWhiteSpace(configName)) 
                {
                    // Find uses an exact, case-sensitive match; for example, a parameter value
                    // "Wall A" with no configuration named "Wall A" gives null, and the overload
                    // below returns null for it.
                    result = Provide(_exportConfigs.Find(x => x.ConfigurationName == configName));
                }
            } 
            catch {}

            return result;
        }

        /// <summary>
        /// Builds the full configuration for one export configuration; a null input returns null.
        /// </summary>
        public FrameAnalyzerConfiguration Provide(ExportConfiguration exportConfig) 
        {
            FrameAnalyzerConfiguration result = null;

            try
            {
                if(exportConfig != null) 
                {
                    // The passed configuration is given this provider's document before it is
                    // attached to the result.
                    exportConfig.DocH = _docH;
                    result = new FrameAnalyzerConfiguration(_docH, false);
                    result.ExportConfig = exportConfig;

                    // The marking configuration is loaded from the directory that the export
                    // configuration derives from its own name.
                    result.MarkingConfig = MarkingConfigRepository.GetDefaultConfigStatic(exportConfig.GetDirectoryByConfigName());

                    // Only for EasyFrame: naming parts are resolved against the document, and the
                    // split-by parameter is looked up from its stored GUID.
                    if (Core.SawType == CncType.EasyFrame)
                    {
                        _markingConfigNamingPartsFiller.FillMarkingConfigNamingParts(result.MarkingConfig);
                        result.ExportConfig.FileNamingConfigByParams.FileNamingByParams = _fileNamingPartsFiller
                            .FillFileNamingParts(result.ExportConfig.FileNamingConfigByParams.FileNamingByParams);

                        result.ExportConfig.FileNamingConfigByParams.SplitByParamInfo = _fileNamingPartsFiller
                            .FindSplitByParameter(result.ExportConfig.FileNamingConfigByParams.SplitByParameterGuid);
                    }

                    // A null LinkedAdvancedConfig passes a null name to the lookup.
                    result.AdvancedConfig = AdvancedConfigRepository.GetDefaultConfigStatic(
                                    Path.Combine(Core.GetActiveConfigurationsLocation(), "CNC Configurations"),
                                    result.ExportConfig.LinkedAdvancedConfig?.SelectedConfigurationName);

                    // An element filter is built only when the marking configuration has at least
                    // one filter rule; a null marking configuration or null rules skip this.
                    if(!CollectionUtils.IsNullOrEmptyIList(result.MarkingConfig?.FilterRules?.Filters)) 
                    {
                        // This cache is shared with the nailing branch below, so whichever branch
                        // runs first collects the list.
                        if (_availableFilters == null) 
                        {
                            _availableFilters = FiltersProvider.CollectFrameElementAvailableFilters(_docH, true);
                        }

                        result.FrameElementsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(
                                                                                    result.MarkingConfig.FilterRules, 
                                                                                     _availableFilters);
                    }

                    // Detail filters apply only to these four saw types; other types never get
                    // FrameDetailsFiltering.
                    if (Core.SawType == CncType.Hundegger_BVX
                        || Core.SawType == CncType.WEINMANN_BTLx
                        || Core.SawType == CncType.WEINMANN_BTL
                        || Core.SawType == CncType.EasyFrame)
                    {
                        if (!CollectionUtils.IsNullOrEmptyIList(result.MarkingConfig?.FilterDetailsRules?.Filters))
                        {
                            if (_availableDetailsFilters == null)
                            {
                                _availableDetailsFilters = FiltersProvider.CollectFrameDetailsAvailableFilters(_docH);
                            }

                            result.FrameDetailsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(
                                                                                        result.MarkingConfig.FilterDetailsRules,
                                                                                         _availableDetailsFilters);
                        }
                    }

                    // Nailing filters apply only to these two saw types.
                    if (Core.SawType == CncType.Sawbhsaw6210SidingDriver 
                        || Core.SawType == CncType.Sawbhsaw8210IUSheathing)
                    {
                        // Only SidingNailingSettings is null-checked; the interior and exterior
                        // settings are dereferenced directly, so if either is null the exception
                        // is caught below and the whole result becomes null.
                        if(result.AdvancedConfig?.SidingNailingSettings != null) 
                        {
                            if(result.AdvancedConfig.SidingNailingSettings.FilterRules != null ||
                                result.AdvancedConfig.SheatingInteriorNailingSettings.FilterRules != null ||
                                result.AdvancedConfig.SheatingExteriorNailingSettings.FilterRules != null) 
                            {
                                if(_availableFilters == null) 
                                {
                                    _availableFilters = FiltersProvider.CollectFrameElementAvailableFilters(_docH, true);
                                }

                                if (result.AdvancedConfig.SidingNailingSettings.FilterRules != null) 
                                {
                                    // Each filter receives a new list holding the same filter
                                    // objects, not the cached list itself.
                                    result.NailingElementsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(
                                                                                            result.AdvancedConfig.SidingNailingSettings.FilterRules,
                                                                                             _availableFilters.Select(x => x).ToList());
                                }

                                if (result.AdvancedConfig.SheatingInteriorNailingSettings.FilterRules != null)
                                {
                                    result.AdvancedConfig.SheatingInteriorNailingSettings.NailingElementsFiltering = 
                                                    FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(
                                                        result.AdvancedConfig.SheatingInteriorNailingSettings.FilterRules,
                                                        _availableFilters.Select(x => x).ToList());
                                }

                                if (result.AdvancedConfig.SheatingExteriorNailingSettings.FilterRules != null) 
                                {
                                    result.AdvancedConfig.SheatingExteriorNailingSettings.NailingElementsFiltering = 
                                                    FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(
                                                        result.AdvancedConfig.SheatingExteriorNailingSettings.FilterRules,
                                                        _availableFilters.Select(x => x).ToList());
                                }
                            }

                            // Parts rules use a separate set of available filters, collected from
                            // frame parts instead of frame elements.
                            if( result.AdvancedConfig.SheatingInteriorNailingSettings.PartsFilterRules != null ||
                                result.AdvancedConfig.SheatingExteriorNailingSettings.PartsFilterRules != null) 
                            {
                                if (_availablepartsFilters == null)
                                {
                                    _availablepartsFilters = FiltersProvider.CollectFramePartAvailableFilters(_docH, true);
                                }

                                if (result.AdvancedConfig.SheatingInteriorNailingSettings.PartsFilterRules != null)
                                {
                                    result.AdvancedConfig.SheatingInteriorNailingSettings.NailingPartsFiltering =
                                                    FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(
                                                        result.AdvancedConfig.SheatingInteriorNailingSettings.PartsFilterRules,
                                                        _availablepartsFilters.Select(x => x).ToList());
                                }

                                if (result.AdvancedConfig.SheatingExteriorNailingSettings.PartsFilterRules != null)
                                {
                                    result.AdvancedConfig.SheatingExteriorNailingSettings.NailingPartsFiltering =
                                                    FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(
                                                        result.AdvancedConfig.SheatingExteriorNailingSettings.PartsFilterRules,
                                                        _availablepartsFilters.Select(x => x).ToList());
                                }
                            }

                            // The siding settings are exposed as layout settings only when a
                            // layout setting is present.
                            if (result.AdvancedConfig.SidingNailingSettings?.LayoutSetting != null)
                            {
                                result.SidingNailingLayoutSettings = result.AdvancedConfig.SidingNailingSettings;
                            }
                        }
                    }
                }
            } 
            catch
            {
                // Discards any partly built result so callers get either a complete configuration
                // or null.
                result = null;
            }

            return result;
        }

        #endregion
    }

    #endregion
}
