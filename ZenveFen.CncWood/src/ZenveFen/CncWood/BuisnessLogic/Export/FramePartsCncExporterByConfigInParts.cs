/*
 * Runs a CNC export of Revit frame hosts from start to finish. It collects frame data for the host
 * type, builds CncFrame structures, trims their layers, asks the user for an export configuration,
 * and assigns a configuration to every part and then to each frame. Export runs these steps
 * strictly in order and returns Cancelled as soon as a step yields an empty list, null, false or
 * an exception; the one exception is a panel host with no parts, which gives Succeeded. Two
 * filters then narrow the frame list, passed by ref, by removing unmarked members and members
 * outside the configuration filter. This happens either silently or after a report dialog.
 * Surviving frames are ordered by host element, analyzed one by one into parsed hosts, and handed
 * to CncFormat to format and persist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CncWood.ExporterConfiguration.ExportConfigMapping;
using ZenveFen.CncWood.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Prism.Events;
using ZenveFen.Revit.WPFStyles.Base;
using System.Windows;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.ExporterConfiguration.ConfigSelection.ViewModel;
using ZenveFen.CncWood.ExporterConfiguration.ConfigSelection.View;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Frame;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.Common.Ordering;
using ZenveFen.Common.Ordering.Implementations;
using ZenveFen.Common.Ordering.Interfaces;
using ZenveFen.Common.Ordering.Providers;
using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Revit.Extentions.Utilities;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportReport;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using ZenveFen.Utilities;
using HostType = ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType;


namespace ZenveFen.CncWood.BuisnessLogic.Export
{
    /// <summary>
    /// T is only forwarded to CncFrameUtils when the frame data provider and the frame factory are
    /// created; nothing else in the class uses it.
    /// </summary>
    public class FramePartsCncExporterByConfigInParts<T>
    {
        #region Fields

/// <summary>
/// The document the export reads from. The config provider and CncFormat built in the constructor
/// keep the document passed there, so assigning DocH later changes only what Export and the helpers
/// pass on from then on.
/// </summary>
private DocumentContainer _docH;
        /// <summary>
        /// Passed to the frame data provider and to the CNC format factory; the code here never
        /// branches on it.
        /// </summary>
        private readonly bool _allFrames;
        /// <summary>
        /// Chooses the layer kind in FilterOutFrameLayers, the empty-host warnings in Export, and
        /// the analyzer and bounding-plane providers in AnalyzeFrames.
        /// </summary>
        private readonly HostType _hostType;
        /// <summary>
        /// Builds a FrameAnalyzerConfiguration either from a part's configuration parameter or from
        /// a configuration picked in the mapping dialog; callers treat a null result as "no
        /// configuration".
        /// </summary>
        private FrameAnalyzerConfigProviderByElement _frameAnalyzerConfigProviderByElement;
        private IProvider<List<IOrderBy<List<Element>>>> _orderByCollectionProvider;
        /// <summary>
        /// Parameter names looked up on parts, as instance or type parameters, to find their CNC
        /// configuration.
        /// </summary>
        private List<string> _configurarionParameterNames;
        

        #endregion Fields

        #region Properties 

        public DocumentContainer DocH
        {
            get => _docH;
            set => _docH = value;
        }

        /// <summary>
        /// Formatter and writer for the parsed hosts. It is created in the constructor and can be
        /// replaced before Export runs; Export calls FormatDataForPersistance and then PersistData
        /// on it.
        /// </summary>
        public ICncFormat CncFormat { get; set; }


        #endregion Properties

        #region Constructors

        
       /// <summary>
       /// Null or empty parameter names fall back to two default names before the config provider
       /// is built, so the provider always receives a non-empty list.
       /// </summary>
       public FramePartsCncExporterByConfigInParts(
            DocumentContainer docH,
            HostType hostType,
            bool allFrames,List<string> configurarionParameterNames = null)

        {
            _docH = docH;
            _hostType = hostType;
            _allFrames = allFrames;
            _configurarionParameterNames = configurarionParameterNames;
            if(CollectionUtils.IsNullOrEmptyIList(_configurarionParameterNames))
            {
                _configurarionParameterNames=new List<string>()
                {
                    "CNC Configuration","CNC Export Configuration"
                };
            }
            _frameAnalyzerConfigProviderByElement = new FrameAnalyzerConfigProviderByElement(_docH,_configurarionParameterNames);
            _orderByCollectionProvider = new ElementIdAndMarkOrderingProvider();
            // Core.SawType and the host type are read once here, so the chosen format does not
            // follow later changes to the saw type.
            CncFormat = CncFormatUtils.CreateMachineCncDataFormat(Core.SawType, hostType, docH, allFrames);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns Succeeded only when the data was formatted and persisted, or when a panel host
        /// type finds no host parts and a warning is shown. Every other outcome leaves Cancelled,
        /// including a user exit, an empty step result, or an exception, which is swallowed.
        /// </summary>
        public Result Export()
        {
            var result=Result.Cancelled;
            try
            {
                // Provide frame elements based on id list
                // Create framesH
                // Analyze Frames

                var framesData = CncFrameUtils.CreateFrameDataProvider<T>(_docH, _hostType, true, _allFrames)
                    ?.Provide(_docH);

                // The null-conditional Provide call yields null when no provider is created, and
                // this check treats that like an empty list.
                if (!CollectionUtils.IsNullOrEmptyIList(framesData))
                {
                    ProgressUtilities.Show(Core.CommandName,true);

                    var framesForExport = CncFrameUtils.CreateFrameFactory<T>(_docH, _hostType)
                        .CreateCncFrameStructure(_docH, framesData);
                    if (!CollectionUtils.IsNullOrEmptyIList(framesForExport))
                    {
                        // Progress is hidden before layer filtering and the configuration dialog,
                        // which need the user.
                        ProgressUtilities.Hide();
                        
                        // Layers are trimmed before any configuration is chosen, so
                        // FilterOutFrameLayers sees only whatever configuration the factory left
                        // on each frame.
                        framesForExport = FilterOutFrameLayers(framesForExport);

                        // For CLT, paneling and sheeting hosts, finding no parts in any frame ends
                        // the export with a warning but still returns Succeeded.
                        if (_hostType == HostType.HostCltPanel)
                        {
                            if (framesForExport.All(x => CollectionUtils.IsNullOrEmptyIList(x.FrameAllParts)))
                            {
                                MessageBoxUtilities.ShowMessage(Localization.GetString("messageNoHostCLTPanels", "No host CLT panels were found"), System.Windows.Forms.MessageBoxIcon.Warning);
                                return Result.Succeeded;
                            }
                        }
                        if (_hostType == HostType.HostPanelingPanel)
                        {
                            if (framesForExport.All(x => CollectionUtils.IsNullOrEmptyIList(x.FrameAllParts)))
                            {
                                MessageBoxUtilities.ShowMessage(Localization.GetString("messageNoHostPanelsWereFound", "No host panels were found"), System.Windows.Forms.MessageBoxIcon.Warning);
                                return Result.Succeeded;
                            }
                        }
                        if (_hostType == HostType.HostSheetingPanel)
                        {
                            if (framesForExport.All(x => CollectionUtils.IsNullOrEmptyIList(x.FrameAllParts)))
                            {
                                MessageBoxUtilities.ShowMessage(Localization.GetString("messageNoHostSheatingsWereFound", "No host sheatings were found"), System.Windows.Forms.MessageBoxIcon.Warning);
                                return Result.Succeeded;
                            }
                        }
                        // The dialog result decides how parts get configurations.
                        // ConfigurationByParameter reads them from part parameters, Exit stops the
                        // export, and any other value gives every part one default configuration.
                        var selectConfigurationResult = SelectConfiguration(framesForExport);
                        if (selectConfigurationResult != ViewModelResult.Exit)
                        {
                            // A null here means the user did not confirm the mapping dialog, or
                            // that dialog failed.
                            var configsForFramesParts = CollectConfigsForFramesParts(selectConfigurationResult, framesForExport);
                            if (!CollectionUtils.IsNullOrEmptyIList(configsForFramesParts))
                            {
                                ProgressUtilities.Show();
                                // From here on, only frames that received a frame configuration
                                // remain.
                                var framesForExport2 = GenerateMainFrameAnalyzerConfiguration(configsForFramesParts);
                                // Order matters here. Each filter narrows framesForExport2 through
                                // ref, and the emptiness check between them runs after the first
                                // filter, so the second filter never gets an empty list. False
                                // from either filter means the user cancelled in its report.
                                if (!CollectionUtils.IsNullOrEmptyIList(framesForExport2)
                                    && CheckSelectedFramesForMemberMarkingParameters(ref framesForExport2)
                                    && !CollectionUtils.IsNullOrEmptyIList(framesForExport2)
                                    && FilterFrameMembersByConfigurationFilter(ref framesForExport2))
                                {
                                    // Order frame by build order

                                    framesForExport2 = OrderFrameHost(framesForExport2);
                                    if (!CollectionUtils.IsNullOrEmptyIList(framesForExport2))
                                    {
                                        ProgressUtilities.Show(Core.CommandName,true);

                                        // Empty when any frame's analysis throws, because
                                        // AnalyzeFrames discards everything on error.
                                        var parsedFramesH = AnalyzeFrames(framesForExport2);

                                        if (!CollectionUtils.IsNullOrEmptyIList(parsedFramesH))
                                        {
                                            // Formatting must succeed before PersistData is
                                            // called; failure at either step leaves the result
                                            // Cancelled.
                                            if (CncFormat.FormatDataForPersistance(parsedFramesH))
                                            {
                                                if (CncFormat.PersistData())
                                                {
                                                    // Shows the list of exported files, then disposes
                                                    // the logger.
                                                    Logger.Show("CNC Export finished. Exported files:", true);
                                                    Logger.Dispose();
                                                    result = Result.Succeeded;


                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        #region Select config





        /// <summary>
        /// Scans every part of every frame twice. isCheckUsageRequired is true when any part
        /// carries one of the configuration parameters at all. skipNotMarkedCheckSelection is true
        /// when any part has such a parameter with a non-blank value. Both flags go to the
        /// selection view model, and the dialog's ViewModelResult is returned unchanged.
        /// </summary>
        private ViewModelResult SelectConfiguration(List<CncFrame> frames)
        {

            var isCheckUsageRequired = frames.Any(

                he => he.FrameAllParts.Any(

                    part =>
                        ParameterUtils.GetParameter_InstanceOrType(part, _configurarionParameterNames) != null)

            );

            var skipNotMarkedCheckSelection = frames.Any(

                he => he.FrameAllParts.Any(

                    part =>
                        !string.IsNullOrWhiteSpace(ParameterUtils.GetParameterValueAsStringNotNullable(ParameterUtils.GetParameter_InstanceOrType(part, _configurarionParameterNames)))
                )

            );

            IConfigurationSelectionViewModel<ExportConfiguration> configurationSelectionVm = new ExportConfigSelectionViewModel(_docH, isCheckUsageRequired, skipNotMarkedCheckSelection);
            // The dialog's result is passed straight back to Export, which branches on it.
            return new ConfigSelectionViewShower<ExportConfiguration>().ShowConfigSelection(
                configurationSelectionVm,Localization.GetString("labelSelectCNCExportConfiguration", "Select CNC Export Configuration"));
        }

        /// <summary>
        /// Builds one CncFrameWithPartsConfig per frame, mapping each part's UniqueId to its
        /// analyzer configuration. An exception is swallowed and the frames collected up to that
        /// point are returned. Null is returned only when unconfigured parts exist and the mapping
        /// dialog yields nothing.
        /// </summary>
        private List<CncFrameWithPartsConfig> CollectConfigsForFramesParts(ViewModelResult configSelectionResult,
            List<CncFrame> frames)
        {
            var frameWithPartConfigList = new List<CncFrameWithPartsConfig>();

            try
            {


                if (configSelectionResult == ViewModelResult.ConfigurationByParameter)
                {


                    foreach (var curFrame in frames) // Go thrue Frames hosts
                    {
                        var frameWithPartConfigs = new CncFrameWithPartsConfig(curFrame);
                        foreach (var part in curFrame.FrameAllParts)
                        {
                            // Both the export and advanced configurations go through
                            // ManageConfigBySaw, so they are adjusted to the current saw before
                            // use.
                            var frameCfg = _frameAnalyzerConfigProviderByElement.Provide(part);
                            if (frameCfg != null)
                            {
                                frameCfg.ExportConfig =
                                    ExportConfiguration.ManageConfigBySaw(frameCfg.ExportConfig);
                                frameCfg.AdvancedConfig =
                                    ExportConfiguration.ManageConfigBySaw(frameCfg.AdvancedConfig);
                                frameWithPartConfigs.PartsWithConfigs.Add(part.UniqueId, frameCfg);
                            }
                            else
                            {
                                // Parts without a configuration are kept aside for the mapping
                                // dialog rather than dropped.
                                frameWithPartConfigs.PartsWithoutConfig.Add(part);
                            }
                        }
                        frameWithPartConfigList.Add(frameWithPartConfigs);
                    }

                    // The mapping dialog opens only when at least one frame has unconfigured
                    // parts; otherwise the parameter-based list is used as it is.
                    if (frameWithPartConfigList.Any(x => !CollectionUtils.IsNullOrEmptyIList(x.PartsWithoutConfig)))
                    {
                        var mappedConfigs = MapConfigsForElements(frameWithPartConfigList);

                        if (!CollectionUtils.IsNullOrEmptyIList(mappedConfigs))
                        {
                            // The mapped list is the same list object, now with dialog choices
                            // added.
                            frameWithPartConfigList = mappedConfigs;
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                else
                {

                    // One default configuration is built and adjusted once. The same instance is
                    // stored for every part of every frame, so any later change to it, such as
                    // those in GenerateMainFrameAnalyzerConfiguration, applies to all frames.
                    var defaultCfg = new FrameAnalyzerConfiguration(_docH, true);
                    defaultCfg.ExportConfig = ExportConfiguration.ManageConfigBySaw(defaultCfg.ExportConfig);
                    defaultCfg.AdvancedConfig = ExportConfiguration.ManageConfigBySaw(defaultCfg.AdvancedConfig);

                    foreach (var curFrame in frames) // Go thrue Frames hosts
                    {



                        var frameWithPartConfigs = new CncFrameWithPartsConfig(curFrame);
                        foreach (var part in curFrame.FrameAllParts)
                        {
                            frameWithPartConfigs.PartsWithConfigs.Add(part.UniqueId, defaultCfg);
                        }

                        frameWithPartConfigList.Add(frameWithPartConfigs);
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Null is never returned from this point; an empty list means no frames were given.
            return frameWithPartConfigList;
        }


        // Displays element and it's mapped config in view. All configs can be reviewed in separate view, where they can be mapped to selcted element
        private List<CncFrameWithPartsConfig> MapConfigsForElements(
            List<CncFrameWithPartsConfig> framesWithPartConfigs)
        {
            // Only frames that still have unconfigured parts are shown, each host element with
            // those parts as sub-items. On confirmation, the input list itself is updated and
            // returned. A cancelled dialog or any exception returns null, which stops the export.
            try
            {
                var mappingItem =
                    framesWithPartConfigs.Where(x => !CollectionUtils.IsNullOrEmptyIList(x.PartsWithoutConfig))
                        .Select(x => new ItemWithSubItems<Element>(x.Frame.HostElement, x.PartsWithoutConfig))
                        .ToList();

                // The view model gets its own new EventAggregator, and its Close event is wired to
                // the view so it can close the dialog itself.
                var mappingVm = new ExportConfigMappingWithHierarchyViewModel<Element>(new EventAggregator(),
                    _docH, mappingItem, "CNC Configuration");


                var mappingView = new ExportConfigMappingWithHierarchyView { DataContext = mappingVm };

                mappingVm.Close += mappingView.CloseView;


                // Choices are read back from the view model, and each item is matched to its frame
                // by the host element's UniqueId.
                if (mappingView.ShowDialog() == true)
                {
                    foreach (var item in (mappingView.DataContext as ExportConfigMappingWithHierarchyViewModel<Element>).Items.ToList())
                    {
                        var frameWithPartConfigs =
                            framesWithPartConfigs.Find(x => x.Frame.HostElement.UniqueId == item.E.UniqueId);
                        if (frameWithPartConfigs != null)
                        {
                            foreach (var subItem in item.SubItems)
                            {
                                // The chosen configuration is adjusted for the saw before the
                                // provider turns it into an analyzer configuration.
                                subItem.CurrentConfig = ExportConfiguration.ManageConfigBySaw(subItem.CurrentConfig);
                                var frameCfg = _frameAnalyzerConfigProviderByElement.Provide(subItem.CurrentConfig);
                                // A sub-item whose choice yields no configuration stays in
                                // PartsWithoutConfig and gets no entry in PartsWithConfigs.
                                if (frameCfg != null)
                                {
                                    frameWithPartConfigs.PartsWithConfigs.Add(subItem.E.UniqueId, frameCfg);
                                    frameWithPartConfigs.PartsWithoutConfig.RemoveAll(x =>
                                        x.UniqueId == subItem.E.UniqueId);
                                }
                            }
                        }
                    }

                    return framesWithPartConfigs;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Picks one analyzer configuration per frame from its parts' configurations. If all parts
        /// share an equal configuration, by the type's own Equals, that one is used. In a mixed
        /// frame, the first part configuration with ExportFlipped wins. For example, part A with
        /// unflipped cfg1 and part B with flipped cfg2 give the frame cfg2. An exception stops the
        /// loop, and the frames gathered so far are returned.
        /// </summary>
        private List<CncFrame> GenerateMainFrameAnalyzerConfiguration(
            List<CncFrameWithPartsConfig> framesWithConfigsByParameter )// This method ignors assigned configuration for one frame
        {


            var resultList = new List<CncFrame>();

            try
            {
                foreach (var frameWithPartConfigs in framesWithConfigsByParameter)
                {
                    if (frameWithPartConfigs.PartsWithConfigs.All(config => config.Value.Equals(frameWithPartConfigs.PartsWithConfigs.FirstOrDefault().Value)))
                    {
                        frameWithPartConfigs.Frame.FrameAnalyzerConfig =
                            frameWithPartConfigs.PartsWithConfigs
                                .FirstOrDefault()
                                .Value;
                    }
                    else
                    {
                        frameWithPartConfigs.Frame.FrameAnalyzerConfig =
                           frameWithPartConfigs.PartsWithConfigs.FirstOrDefault(x=>x.Value.ExportConfig.FrameElementsConfig.ExportFlipped)
                                .Value;
                        if (frameWithPartConfigs.Frame.FrameAnalyzerConfig != null)
                        {
                            foreach (var config in frameWithPartConfigs.PartsWithConfigs)
                            {
                                // The flag is set on the part configuration objects themselves, so
                                // every part of a mixed frame exports flipped like the chosen
                                // frame configuration; in the example, cfg1 becomes flipped too.
                                config.Value.ExportConfig.FrameElementsConfig.ExportFlipped = true;
                            }
                        }
                    }

                    // This covers a mixed frame where no part exports flipped: it falls back to
                    // the first part configuration. A frame with no configured parts at all keeps
                    // a null configuration here and is left out of the result.
                    if (frameWithPartConfigs.Frame.FrameAnalyzerConfig == null)
                    {
                        frameWithPartConfigs.Frame.FrameAnalyzerConfig =
                            frameWithPartConfigs.PartsWithConfigs.FirstOrDefault().Value;
                    }

                    if (frameWithPartConfigs.Frame.FrameAnalyzerConfig == null)
                    {
                        // The frame is skipped, not added with a null configuration, so later
                        // steps can rely on FrameAnalyzerConfig being set.
                        continue;
                    }

                    // The per-part map travels with the frame configuration, so later steps can
                    // look up each part's own configuration by UniqueId.
                    frameWithPartConfigs.Frame.FrameAnalyzerConfig.SeparatePartsConfig =
                        frameWithPartConfigs.PartsWithConfigs;

                    resultList.Add(frameWithPartConfigs.Frame);
                }
            }
            catch
            {
                // ignored
            }

            return resultList;
        }

        #endregion Select config

        #region frames analysis

        /// <summary>
        /// Runs one analyzer per frame, built for the saw type, host type and that frame's
        /// configuration, and concatenates the parsed hosts. A frame whose analyzer is null or
        /// returns nothing adds nothing. Any exception clears the whole result, so one failing
        /// frame gives an empty result rather than a partial one.
        /// </summary>
        private List<IParsedHost> AnalyzeFrames(
            List<CncFrame> framesForExport) 
        {
            var result = new List<IParsedHost>();

            try
            {
                var i = 0;
                foreach (var frame in framesForExport)
                {
                    // The status text gets the 1-based frame number, the frame count, the host
                    // element id and its mark.
                    ProgressUtilities.SetStatus(
                        ProgressMessagesService.GetFormattedMessage("AnalyzingFrame",
                            new List<object>
                            {
                                ++i,
                                framesForExport.Count,
                                frame.HostElement.Id.IntegerValue,
                                ElementInfoUtils.GetMark(frame.HostElement)
                            }));

                    var analyzer = CncFrameUtils.CreateHostFrameAnalyzer(Core.SawType, _docH, _hostType,
                        frame.FrameAnalyzerConfig);

                    if (analyzer != null)
                    {
                        analyzer.FrameAnalyzerConfig = frame.FrameAnalyzerConfig;
                        // A new rotation calculator and a new bounding-plane provider are created
                        // for each frame; the bounding-plane provider is built from that frame's
                        // configuration.
                        analyzer.RotationCalculatorProvider = new RotationCalculatorFactory().Construct();
                        analyzer.HostBoundingPlanesProvider =
                            CncFrameUtils.CreateHostBoundingPlanesProvider(_docH, Core.SawType, _hostType,
                                frame.FrameAnalyzerConfig);

                        // Each call analyzes a single frame, so the configuration set above
                        // applies only to that frame.
                        var analyzed = analyzer.Analyze(new List<CncFrame> { frame });

                        if (!CollectionUtils.IsNullOrEmptyIList(analyzed))
                        {
                            result.AddRange(analyzed);
                        }
                    }
                }
            }
            catch (Exception )
            {
                // Clearing rather than returning partial results makes Export stop before anything
                // is formatted.
                result.Clear();
            }

            return result;
        }

        /// <summary>
        /// Sorts frames by the position of their host element in the list returned by
        /// OrderByElementsId. On an exception, the input order is returned unchanged.
        /// </summary>
        private List<CncFrame> OrderFrameHost(List<CncFrame> framesForExport)
        {
            try
            {
                var hostElements = framesForExport.Select(x => x.HostElement)?.ToList();
                if (!CollectionUtils.IsNullOrEmptyIList(hostElements))
                {

                    IOrderBy<List<Element>> order = new OrderByElementsId();
                    hostElements = order.Order(hostElements);

                    // OrderBy is stable, so frames with the same host keep their relative order.
                    // FindIndex runs once per frame, so the cost grows with the square of the
                    // frame count.
                    framesForExport = framesForExport.OrderBy(d =>
                        hostElements.FindIndex(x => x.Id == d.HostElement.Id)).ToList();
                }
            }
            catch
            {
            }
            return framesForExport;
        }
        /// <summary>
        /// Returns new list entries from CncFrame.FilterOutLayerByExportConfiguration rather than
        /// the input frames, keeping only those left with at least one layer.
        /// </summary>
        private List<CncFrame> FilterOutFrameLayers(List<CncFrame> framesForExport)
        {
            var newFramesForExport = new List<CncFrame>();

            foreach (var frame in framesForExport)
            {
                // Sheeting and paneling hosts always use their panel layer kinds. Other host
                // types, CLT panels included, take ExportLayers from the frame's configuration
                // when one is present, else MainFrame.
                var exportLayers = ExporteLayersType.MainFrame;
                if (_hostType == HostType.HostSheetingPanel)
                {
                    exportLayers = ExporteLayersType.SheetingPanels;
                }
                else if (_hostType == HostType.HostPanelingPanel)
                {
                    exportLayers = ExporteLayersType.PanelingPanels;
                }
                else if (frame.FrameAnalyzerConfig?.ExportConfig?.FrameElementsConfig != null)
                {
                    exportLayers = frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportLayers;
                }

                var filtered =
                    CncFrame.FilterOutLayerByExportConfiguration(frame,
                        frame.FrameAnalyzerConfig?.ExportConfig?.FrameElementsConfig,
                        exportLayers); // Get specific layers from framelayers

                if (!CollectionUtils.IsNullOrEmptyIList(filtered.Layers))
                {
                    newFramesForExport.Add(filtered);
                }
            }

            return newFramesForExport;
        }

        #endregion
        #endregion Methods

        #region Frame filtering

        /// <summary>
        /// Removes members whose mark cannot be built, and returns false only when the user cancels
        /// in the report. In main layers, a member counts as unmarked when GetMarkNameRule gives
        /// null or any of its rule items has an empty value. Such members are written into
        /// ExcludedLayerElements, which is overwritten, and removed from LayerElements. Frames left
        /// with no main-layer members are dropped from the ref list.
        /// </summary>
        public bool CheckSelectedFramesForMemberMarkingParameters(ref List<CncFrame> selectedFramesForExport)
        {
            FrameCncExportLogger.Init();

            // Every frame must have the flag for the silent path; one frame without it, or without
            // a configuration, sends the whole list through the report path.
            if (selectedFramesForExport.All(x =>
                x.FrameAnalyzerConfig?.ExportConfig?.AutomaticallySkipNotMarkedElements == true))
            {
                var tempFramesForExport = new List<CncFrame>();
                foreach (var frame in selectedFramesForExport)
                {
                    // Only main layers with elements are checked. A frame without any such layer
                    // is never added to tempFramesForExport and so drops out.
                    var mainLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerElements));
                    if (!CollectionUtils.IsNullOrEmptyIList(mainLayers))
                    {
                        foreach (var mainLayer in mainLayers)
                        {
                            // The excluded set is computed before RemoveAll with the same
                            // predicate; otherwise the removed members would not be recorded.
                            mainLayer.ExcludedLayerElements = mainLayer.LayerElements.FindAll(x =>
                                GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig) == null ||
                                GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig).RuleItems.Any(rule =>
                                    rule.IsValueEmpty(x)));

                            mainLayer.LayerElements.RemoveAll(x =>
                                GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig) == null ||
                                GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig).RuleItems.Any(rule =>
                                    rule.IsValueEmpty(x)));


                            // A frame is added once when any of its main layers still has
                            // elements.
                            if (!CollectionUtils.IsNullOrEmptyIList(mainLayer.LayerElements) && !tempFramesForExport.Contains(frame))
                            {
                                // Contains stops a frame with several non-empty main layers from
                                // being added twice.
                                tempFramesForExport.Add(frame);
                            }
                        }
                    }
                }

                selectedFramesForExport = tempFramesForExport;
                return true;
            }



            // Find no mark elements in layers
            var c = 0;
            // In the report path, c counts checked layers across all frames for the status text,
            // while totalFramesCount counts frames.
            var totalFramesCount = selectedFramesForExport.Count;
            var withWarningsCount = 0;
            var withoutPlarameterItems = 0;
            foreach (var frame in selectedFramesForExport)
            {
                var layers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerElements));
                if (!CollectionUtils.IsNullOrEmptyIList(layers))
                {
                    foreach (var layer in layers)
                    {
                        ProgressUtilities.SetStatus(
                            string.Format(
                                Localization.GetString("messageCheckingFrameElementsForMarkingParameters"),
                                ++c,
                                selectedFramesForExport.Count,
                                frame.HostElement.Id.IntegerValue));


                        // i counts members with at least one empty rule value. Members with no
                        // rule are neither counted nor logged here, although the OK branch below
                        // still removes them.
                        var i = 0;


                        foreach (var member in layer.LayerElements)
                        {
                            try
                            {
                                // An exception while checking one member skips only that member,
                                // which then counts as having no empty value.
                                var markingNaming = GetMarkNameRule(member, frame.FrameAnalyzerConfig.MarkingConfig);

                                if (markingNaming != null && markingNaming.RuleItems.Any(rule => rule.IsValueEmpty(member)))
                                {
                                    i++;
                                    // Each empty rule item gets its own log entry, so one member
                                    // can produce several.
                                    foreach (var item in markingNaming.RuleItems)
                                    {
                                        if (item.IsValueEmpty(member))
                                        {
                                            FrameCncExportLogger.Log(new CncExportLogItem(frame.HostElement, member)
                                            {
                                                Message = string.Format(Localization.GetString("messageParameterIsEmpty"),
                                                    item
                                                        .DisplayName)
                                            });
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                // ignored
                            }
                        }

                        // A layer adds to withWarningsCount when at least one member has no empty
                        // value, and to withoutPlarameterItems when all members do. For example, 5
                        // members with 2 flagged give i = 2, so withWarningsCount goes up by one.
                        if (layer.LayerElements.Count != i)
                        {
                            withWarningsCount++;
                        }
                        else
                        {
                            withoutPlarameterItems++;
                        }
                    }
                }
            }

            ProgressUtilities.SetStatus("");

            // Without log items there is nothing to confirm, and the list is returned unchanged
            // with true.
            if (!CollectionUtils.IsNullOrEmptyIList(FrameCncExportLogger.LogItems))
            {
                ProgressUtilities.Hide(false);

                // ShowReport returning false stops the export. Otherwise DResult decides: Cancel
                // stops, OK removes flagged members as in the silent path, and any other result
                // keeps the frames as they are.
                if (FrameCncExportLogger.ShowReport(totalFramesCount, withWarningsCount, withoutPlarameterItems, Visibility.Visible))// second - skip not marked visibility
                {
                    if (CncExportLogMainView.DResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return false; // cancel exporting at once
                    }
                    else if (CncExportLogMainView.DResult == System.Windows.Forms.DialogResult.OK)
                    {
                        var tempFramesForExport = new List<CncFrame>();
                        foreach (var frame in selectedFramesForExport)
                        {
                            var mainLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerElements));
                            if (!CollectionUtils.IsNullOrEmptyIList(mainLayers))
                            {
                                foreach (var mainLayer in mainLayers)
                                {
                                    mainLayer.ExcludedLayerElements = mainLayer.LayerElements.FindAll(x =>
                                        GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig) == null ||
                                        GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig).RuleItems.Any(
                                            rule =>
                                                rule.IsValueEmpty(x)));
                                    mainLayer.LayerElements.RemoveAll(x =>
                                        GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig) == null ||
                                        GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig).RuleItems.Any(
                                            rule =>
                                                rule.IsValueEmpty(x)));

                                    if (!CollectionUtils.IsNullOrEmptyIList(mainLayer.LayerElements) && !tempFramesForExport.Contains(frame))
                                    {
                                        tempFramesForExport.Add(frame);
                                    }
                                }
                            }

                        }

                        selectedFramesForExport = tempFramesForExport;


                    }

                    // Progress is shown again whichever choice let the export continue.
                    ProgressUtilities.Show();
                }
                else
                {
                    return false; // cancel exporting at once
                }
            }

            return true;
        }

        /// <summary>
        /// The stud test runs first, so an element that matches both tests gets the stud rule. An
        /// element matching neither gets null, which both callers treat as unmarked. markingConfig
        /// is read without a null test, so callers must pass one.
        /// </summary>
        public static NamingRule GetMarkNameRule(Element member,
            MarkingConfigVM markingConfig)
        {
            if (TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(member))
            {
                return markingConfig.StudsMarkingRules.MarkNamingRule;
            }
            else if (TotalFrameHelperUtils.IsPlateByContains(member))
            {
                return markingConfig.PlatesMarkingRules.MarkNamingRule;
            }
            return null;
        }


        /// <summary>
        /// Works like the marking check, but tests members against the frame configuration's
        /// FrameElementsFiltering. Removed LayerElements and LayerParts are appended to
        /// ExcludedLayerElements, so entries from the marking check are kept. A frame stays if any
        /// main layer still has LayerMainElements. Failing that, it stays if any layer has
        /// LayerMainElements and some main layers have LayerPartsWithExcluded; those main layers
        /// are then flagged IsVirtual.
        /// </summary>
        private bool FilterFrameMembersByConfigurationFilter(ref List<CncFrame> selectedFramesForExport)
        {
            FrameCncExportLogger.Init();

            // As in the marking check, the silent path needs the skip flag on every frame's
            // configuration.
            if (selectedFramesForExport.All(x =>
                x.FrameAnalyzerConfig?.ExportConfig?.AutomaticallySkipFilteredOutElements == true))
            {
                var tempFramesForExport = new List<CncFrame>();
                foreach (var frame in selectedFramesForExport)
                {
                    // Unlike the marking check, every layer with main elements is filtered, not
                    // only main layers.
                    var layers = frame.Layers.FindAll(x => x != null && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));

                    if (!CollectionUtils.IsNullOrEmptyIList(layers))
                    {
                        foreach (var layer in layers)
                        {
                            // Rejected members are gathered before RemoveAll, using the same
                            // Belongs test, so they can be recorded as excluded.
                            var mainFilteredOut = layer.LayerElements.FindAll(x =>
                                !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                            layer.LayerElements?.RemoveAll(x =>
                                !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                            var partsfilteredOut = layer.LayerParts.FindAll(x =>
                                !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                            layer.LayerParts.RemoveAll(x => !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                            if (!CollectionUtils.IsNullOrEmptyIList(mainFilteredOut))
                            {
                                layer.ExcludedLayerElements.AddRange(mainFilteredOut);
                            }

                            if (!CollectionUtils.IsNullOrEmptyIList(partsfilteredOut))
                            {
                                layer.ExcludedLayerElements.AddRange(partsfilteredOut);
                            }
                        }
                    }

                    var mainLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
                    if (!CollectionUtils.IsNullOrEmptyIList(mainLayers))
                    {
                        if (mainLayers.Any(mainFrameLayer => !CollectionUtils.IsNullOrEmptyIList(mainFrameLayer.LayerMainElements)))
                        {
                            tempFramesForExport.Add(frame);
                            continue;
                        }
                    }

                    if (frame.Layers.Any(x => !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements)))
                    {
                        mainLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerPartsWithExcluded));
                        if (!CollectionUtils.IsNullOrEmptyIList(mainLayers))
                        {
                            // IsVirtual is set on the layer objects themselves, so the flag stays
                            // with the frame for the analysis that follows.
                            mainLayers.ForEach(x => x.IsVirtual = true);
                            tempFramesForExport.Add(frame);
                        }
                    }
                }

                selectedFramesForExport = tempFramesForExport;
                // Frames meeting neither keep rule above are missing from the new list.
                return true;
            }

            // Find filtered out elements in layers
            var c = 0;
            var totalFramesCount = selectedFramesForExport.Count;
            var withWarningsCount = 0;
            var withoutPlarameterItems = 0;
            foreach (var frame in selectedFramesForExport)
            {
                // The report path tests and logs only LayerMainElements, while the OK branch below
                // removes entries from LayerElements and LayerParts.
                var layers = frame.Layers.FindAll(x => x != null && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
                if (!CollectionUtils.IsNullOrEmptyIList(layers))
                {
                    foreach (var layer in layers)
                    {
                        ProgressUtilities.SetStatus(
                            string.Format(
                                Localization.GetString("messageFilteringFrameElements"),
                                ++c,
                                selectedFramesForExport.Count,
                                frame.HostElement.Id.IntegerValue));


                        var i = 0;



                        foreach (var member in layer.LayerMainElements)
                        {
                            try
                            {
                                // An exception in Belongs skips only that member, which then
                                // counts as passing.
                                if (!frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(member))
                                {
                                    i++;
                                    FrameCncExportLogger.Log(new CncExportLogItem(frame.HostElement, member)
                                    {
                                        Message = Localization.GetString("messageDoesNotMeetsFilterCriteria")

                                    });
                                }
                            }
                            catch
                            {
                                // ignored
                            }
                        }

                        // Layer counting follows the marking check, using LayerMainElements: any
                        // passing member adds to withWarningsCount, and all failing adds to
                        // withoutPlarameterItems.
                        if (layer.LayerMainElements.Count != i)
                        {
                            withWarningsCount++;
                        }
                        else
                        {
                            withoutPlarameterItems++;
                        }
                    }
                }
            }

            ProgressUtilities.SetStatus("");

            if (!CollectionUtils.IsNullOrEmptyIList(FrameCncExportLogger.LogItems))
            {
                ProgressUtilities.Hide(false);

                // The choices match the marking report: false from ShowReport or a Cancel result
                // stops the export, OK applies the silent-path filtering, and other results keep
                // the frames.
                if (FrameCncExportLogger.ShowReport(totalFramesCount, withWarningsCount, withoutPlarameterItems, Visibility.Visible))// second - skip not marked visibility
                {
                    if (CncExportLogMainView.DResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return false; // cancel exporting at once
                    }
                    else if (CncExportLogMainView.DResult == System.Windows.Forms.DialogResult.OK)
                    {
                        var tempFramesForExport = new List<CncFrame>();
                        foreach (var frame in selectedFramesForExport)
                        {
                            var layers = frame.Layers.FindAll(x => x != null && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
                            if (!CollectionUtils.IsNullOrEmptyIList(layers))
                            {
                                foreach (var layer in layers)
                                {
                                    var mainFilteredOut = layer.LayerElements.FindAll(x =>
                                        !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                                    layer.LayerElements?.RemoveAll(x =>
                                        !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                                    var partsfilteredOut = layer.LayerParts.FindAll(x =>
                                        !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                                    layer.LayerParts.RemoveAll(x =>
                                        !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                                    if (!CollectionUtils.IsNullOrEmptyIList(mainFilteredOut))
                                    {
                                        layer.ExcludedLayerElements.AddRange(mainFilteredOut);
                                    }

                                    if (!CollectionUtils.IsNullOrEmptyIList(partsfilteredOut))
                                    {
                                        layer.ExcludedLayerElements.AddRange(partsfilteredOut);
                                    }
                                }
                            }

                            var mainLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));

                        if (!CollectionUtils.IsNullOrEmptyIList(mainLayers))
                        {
                            if (mainLayers.Any(mainFrameLayer =>
                                !CollectionUtils.IsNullOrEmptyIList(mainFrameLayer.LayerMainElements)))
                            {
                                tempFramesForExport.Add(frame);
                                continue;
                            }
                        }

                        if (frame.Layers.Any(x => !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements)))
                        {
                            mainLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerPartsWithExcluded));
                            if (!CollectionUtils.IsNullOrEmptyIList(mainLayers))
                            {
                                mainLayers.ForEach(x => x.IsVirtual = true);
                                tempFramesForExport.Add(frame);
                            }
                        }
                        }

                        // The ref list is replaced only after OK; the frames are otherwise left as
                        // they came in.
                        selectedFramesForExport = tempFramesForExport;
                    }

                    ProgressUtilities.Show();
                }
                else
                {
                    return false; // cancel exporting at once
                }
            }

            return true;
        }
        #endregion Frame filtering
    }
}
