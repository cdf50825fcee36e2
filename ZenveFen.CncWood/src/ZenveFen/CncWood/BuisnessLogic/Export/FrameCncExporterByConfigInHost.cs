/*
 * Exports CNC data for Revit framing hosts, with each host's export configuration read from a
 * parameter on the host, chosen in a mapping dialog, or taken as one default for all hosts. Export
 * runs a fixed pipeline: collect host frames, ask the user how configurations are chosen, attach a
 * FrameAnalyzerConfiguration to each frame, build CncFrame structures, then drop frames or members
 * through several checks. It then orders the frames, filters their layers, optionally gathers
 * per-part configurations, analyzes each frame and hands the results to CncFormat to format and
 * persist. The check steps each initialize FrameCncExportLogger again, may show a report dialog,
 * and hide the progress window around it and show it again afterwards. Every stage swallows its
 * exceptions, so a failure anywhere ends the export with Cancelled or with fewer frames rather
 * than an error.
 */
using Autodesk.Revit.DB;
using ZenveFen.CncWood.BuisnessLogic.Providers;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.ExporterConfiguration.ConfigSelection.ViewModel;
using ZenveFen.CncWood.ExporterConfiguration.ExportConfigMapping;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Frame;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using ZenveFen.CncWood.Service.Frame.CncFrameCreator;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.CncWood.Utils;
using ZenveFen.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using ZenveFen.Common.Ordering.Implementations;
using ZenveFen.Common.Ordering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportReport;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.WPFStyles.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Utilities;
using HostType = ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType;

namespace ZenveFen.CncWood.BuisnessLogic.Export
{
    public class FrameCncExporterByConfigInHost
    {
        /// <summary>
        /// Document container used by every provider, analyzer and dialog. The DocH setter replaces
        /// only this field; providers built in the constructor keep the container they were given.
        /// </summary>
        private DocumentContainer _docH = null;
        /// <summary>
        /// Passed unchanged to the frame data provider and to CncFormat creation.
        /// </summary>
        private bool _allFrames = false;
        /// <summary>
        /// Selects the frame provider, analyzer and bounding-plane provider. FilterOutFrameLayers
        /// also uses it to force the exported layer type for sheeting and paneling hosts.
        /// </summary>
        private HostType _hostType;
        /// <summary>
        /// Resolves a FrameAnalyzerConfiguration either from an element's configuration parameter
        /// or from an ExportConfiguration picked in the mapping dialog.
        /// </summary>
        private FrameAnalyzerConfigProviderByElement _frameAnalyzerConfigProviderByElement = null;
        /// <summary>
        /// Supplies the ordering algorithms that OrderFrameHost looks up by Guid.
        /// </summary>
        private IProvider<List<IOrderBy<List<Element>>>> _orderByCollectionProvider = null;
        /// <summary>
        /// Parameter names searched on hosts and parts for a configuration value; the constructor
        /// fills in defaults when none are given.
        /// </summary>
        private List<string> _configurarionParameterNames = null;
        /// <summary>
        /// When true, host parts are also searched for configuration values, both before the
        /// selection dialog and after filtering.
        /// </summary>
        private bool _checkForConfigInParts = false;

        /// <summary>
        /// Exposes the same field the constructor stored; setting it later does not rebuild the
        /// providers or CncFormat.
        /// </summary>
        public DocumentContainer DocH
        {
            get { return _docH; }
            set { _docH = value; }
        }

        /// <summary>
        /// Created in the constructor and may be replaced before Export runs. Export calls
        /// FormatDataForPersistance first and PersistData only if that returns true.
        /// </summary>
        public ICncFormat CncFormat { get; set; }

        /// <summary>
        /// Builds the providers from docH immediately, so the parameter-name list must be final
        /// before they are created. A null or empty list falls back to the two default names.
        /// </summary>
        public FrameCncExporterByConfigInHost(DocumentContainer docH, HostType hostType, bool allFrames, List<string> configurarionParameterNames, bool checkForConfigInParts = false)
        {
            _docH = docH;
            _hostType = hostType;
            _allFrames = allFrames;
            _configurarionParameterNames = configurarionParameterNames;
            if (CollectionUtils.IsNullOrEmptyIList(_configurarionParameterNames))
            {
                _configurarionParameterNames = new List<string>() { "CNC Export Configuration", "CNC Configuration" };
            }
            
            // Must come after the default names are applied, because the provider receives the
            // final list.
            _frameAnalyzerConfigProviderByElement = new FrameAnalyzerConfigProviderByElement(_docH, _configurarionParameterNames);
            _orderByCollectionProvider = new OrderByParameterInfosProvider(_docH, MarkingUiCategory.HostFrame);
            // The format is built from Core.SawType as it is at construction; later changes to the
            // saw type are not reflected in this instance.
            CncFormat = CncFormatUtils.CreateMachineCncDataFormat(Core.SawType, hostType, docH, allFrames);
            _checkForConfigInParts = checkForConfigInParts;
        }

        /// <summary>
        /// Returns Succeeded only when every stage yields data and both formatting and persisting
        /// report true. A closed selection dialog, a cancelled report, an empty stage or any
        /// exception leaves the result at Cancelled.
        /// </summary>
        public Autodesk.Revit.UI.Result Export()
        {
            var result = Autodesk.Revit.UI.Result.Cancelled;

            try
            {
                // A null provider short-circuits to null frames, which the emptiness check below
                // treats as nothing to export.
                var frames = CncFrameUtils.CreateFrameDataProvider<WallAndFrames>(_docH, _hostType, true, _allFrames)?.Provide(_docH);

                if (!CollectionUtils.IsNullOrEmptyIList(frames))
                {
                    // Only Closed aborts here; any other dialog result is handed to
                    // CollectConfigsForFrames, which chooses between per-element and default
                    // configurations.
                    var configSelectionResult = SelectConfiguration(frames);
                    if (configSelectionResult != ViewModelResult.Closed)
                    {
                        // Returns null when some hosts had no configuration and the mapping dialog
                        // produced nothing, so the whole export stops even if other hosts were
                        // configured.
                        var creationData = CollectConfigsForFrames(configSelectionResult, frames);

                        if (!CollectionUtils.IsNullOrEmptyIList(creationData))
                        {
                            ProgressUtilities.Show(Core.CommandName, true);

                            // Builds one CncFrame per host, carrying that host's configuration.
                            // The member, layer-part and connector sources are passed in as
                            // delegates and a factory.
                            var framesForExport = new WallAndFrameCncFrameCreatorByConfigNameInFrame(
                                Core.Material,
                                TotalFrameHelperUtils.GetFrameWoodenNonEmptyMembers,
                                FramingHostUtils.GetLayerParts,
                                CncFrameUtils.CreateStructuralWoodenConnectorsProviderFactory()).CreateCncFrameStructure(DocH, creationData);

                            if (!CollectionUtils.IsNullOrEmptyIList(framesForExport))
                            {
                                // Frames without content in a main layer are removed and reported;
                                // the report is informational and cannot cancel the export.
                                framesForExport = CheckSelectedFramesForMainFrame(framesForExport);

                                if (!CollectionUtils.IsNullOrEmptyIList(framesForExport))
                                {
                                    // Passed by ref because the check may replace the list with a
                                    // filtered one. False means the user cancelled or declined its
                                    // report.
                                    var selectedFramesAreValid = CheckSelectedFramesForMemberMarkingParameters(ref framesForExport);
                                    // The configuration-filter step runs only after a passed
                                    // marking check on a non-empty list. If the list became empty,
                                    // the flag stays true and the later stages run on an empty
                                    // list, which stops at the emptiness check further down.
                                    if (selectedFramesAreValid && !CollectionUtils.IsNullOrEmptyIList(framesForExport))
                                    {
                                        selectedFramesAreValid = FilterFrameMembersByConfigurationFilter(ref framesForExport);
                                    }
                                    if (selectedFramesAreValid)
                                    {
                                        // Ordering happens before layer filtering, so every frame
                                        // still has its host element and configuration.
                                        framesForExport = OrderFrameHost(framesForExport);

                                        // Frames whose layers are all filtered out are removed
                                        // here and do not reach the analyzer.
                                        framesForExport = FilterOutFrameLayers(framesForExport);

                                        if (!CollectionUtils.IsNullOrEmptyIList(framesForExport))
                                        {
                                            // Shows the progress window again for the analysis
                                            // stage after the earlier report dialogs.
                                            ProgressUtilities.Show(Core.CommandName, true);

                                            // Part configurations are collected only for frames
                                            // that survived every filter.
                                            if (_checkForConfigInParts)
                                            {
                                                CollectConfigsForParts(framesForExport);
                                            }

                                            var analysedFrames = AnalyzeFrames(framesForExport);
                                            // The && short-circuits, so formatting runs only on a
                                            // non-empty analysis result and persisting only after
                                            // formatting succeeds.
                                            if (!CollectionUtils.IsNullOrEmptyIList(analysedFrames) && CncFormat.FormatDataForPersistance(analysedFrames))
                                            {
                                                if (CncFormat.PersistData())
                                                {
                                                    // The logger is shown and disposed only on the
                                                    // success path.
                                                    Logger.Show("CNC Export finished. Exported files:", true);
                                                    Logger.Dispose();

                                                    result = Autodesk.Revit.UI.Result.Succeeded;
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

            // Exceptions from any stage are caught and discarded above, so the caller sees
            // Cancelled rather than an error.
            return result;
        }

        /// <summary>
        /// A frame passes when some non-null main layer has LayerElements, or LayerMainElements for
        /// the two ThePaulBencher saw types. If that finds nothing, main layers with
        /// LayerPartsWithExcluded also count. Failing frames are logged and left out; an exception
        /// returns the frames accepted so far.
        /// </summary>
        private List<CncFrame> CheckSelectedFramesForMainFrame(List<CncFrame> framesForExport)
        {
            var validFrames = new List<CncFrame>();

            try
            {
                // Initialized at the start of this step, as in the other check steps, before its
                // LogItems are read back.
                FrameCncExportLogger.Init();

                var totalFramesCount = framesForExport.Count;
                var totalFramesWithMainFrameElements = 0;
                var totalFramesWithoutMainFrameElements = 0;
                foreach (var frame in framesForExport)
                {
                    var mainFrameLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerElements));
                    // For these saw types the first result is replaced, not extended, by the
                    // LayerMainElements test.
                    if (Core.SawType == CncType.ThePaulBencherPlug || Core.SawType == CncType.ThePaulBencherJig)
                    {
                        mainFrameLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
                    }
                    // The fallback also applies when the saw-specific test above found nothing.
                    if (CollectionUtils.IsNullOrEmptyIList(mainFrameLayers))
                    {
                        mainFrameLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerPartsWithExcluded));
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(mainFrameLayers))
                    {
                        validFrames.Add(frame);

                        totalFramesWithMainFrameElements++;
                    }
                    else
                    {
                        totalFramesWithoutMainFrameElements++;

                        // The host is passed as both the frame and the element of the log entry,
                        // because the problem concerns the frame as a whole.
                        FrameCncExportLogger.Log(new CncExportLogItem(frame.HostElement, frame.HostElement) { Message = Ac.Mui.Localization.GetString("messageMainFrameDoesNotContainsAnyElements") });  
                    }
                }

                // A report appears only when at least one frame was rejected.
                if (!CollectionUtils.IsNullOrEmptyIList(FrameCncExportLogger.LogItems))
                {
                    // The progress window is hidden while the report is open and shown again after
                    // it. The return value of ShowReport is ignored, so this report cannot cancel
                    // the export.
                    ProgressUtilities.Hide(false);

                    FrameCncExportLogger.ShowReport(totalFramesCount, totalFramesWithMainFrameElements, totalFramesWithoutMainFrameElements, Visibility.Collapsed);

                    ProgressUtilities.Show();
                }
            }
            catch (Exception)
            { 
            }

            return validFrames;
        }

        /// <summary>
        /// Sets hasConfigName when any host carries one of the configuration parameters, and
        /// hasConfig when any host has a non-blank value in one. Both flags go to the selection
        /// view model; the ViewModelResult it returns decides how CollectConfigsForFrames assigns
        /// configurations.
        /// </summary>
        private ViewModelResult SelectConfiguration(List<WallAndFrames> frames)
        {
            var hasConfigName = frames.Any(he => he.FrameHost.ParentHost.GetParameter_InstanceOrType(_configurarionParameterNames) != null);
            var hasConfig = frames.Any(he => !string.IsNullOrWhiteSpace(he.FrameHost.ParentHost.GetParameter_InstanceOrType(_configurarionParameterNames).GetParameterValueAsStringNotNullable()));

            // With part checking enabled and either flag false, the parts of each host are scanned
            // instead.
            if (_checkForConfigInParts)
            {
                if (!hasConfig || !hasConfigName)
                {
                    // Each pass replaces both flags with the result for that host's parts. The
                    // loop stops at the first host whose parts carry a non-blank value; otherwise
                    // the flags reflect the last host scanned.
                    foreach (var frame in frames)
                    {
                        var parts = AssemblyPartsByConfigUtilities.GetAllParts(frame.FrameHost.ParentHost);
                        hasConfigName = parts.Any(part => part.GetParameter_InstanceOrType(_configurarionParameterNames) != null);
                        hasConfig = parts.Any(part => !string.IsNullOrWhiteSpace(part.GetParameter_InstanceOrType(_configurarionParameterNames).GetParameterValueAsStringNotNullable()));

                        if (hasConfig)
                        {
                            break;
                        }
                    }
                }
            }

            IConfigurationSelectionViewModel<ExportConfiguration> vm =
                new ExportConfigSelectionViewModel(_docH, hasConfigName, hasConfig);

            // The second argument is the fallback text for the localized label key.
            return new ExporterConfiguration.ConfigSelection.View.ConfigSelectionViewShower<ExportConfiguration>()
                .ShowConfigSelection(vm, Ac.Mui.Localization.GetString("labelSelectCNCExportConfiguration", "Select CNC Export Configuration"));
        }

        /// <summary>
        /// Analyses one frame at a time so each frame uses its own analyzer config. Frames that
        /// produce no result are skipped, and any exception stops the loop and discards the frames
        /// analysed so far.
        /// </summary>
        private List<IParsedHost> AnalyzeFrames(List<CncFrame> framesForExport)
        {
            var analyzedFrames = new List<IParsedHost>();

            try
            {
                var i = 0;
                foreach (var cncFrame in framesForExport)
                {
                    // i is incremented before use, so the first frame shows as 1. For example, the
                    // third of five frames is formatted with 3, 5, the host id and its mark.
                    ProgressUtilities.SetStatus(
                        ProgressMessagesService.GetFormattedMessage("AnalyzingFrame",
                            new List<object>() 
                            { 
                                ++i, 
                                framesForExport.Count, 
                                cncFrame.HostElement.Id.IntegerValue, 
                                ElementInfoUtils.GetMark(cncFrame.HostElement)
                            }));
                    
                    // A new analyzer is created for each frame because each frame may carry a
                    // different configuration.
                    var host = CncFrameUtils.CreateHostFrameAnalyzer(Core.SawType, _docH, _hostType, cncFrame.FrameAnalyzerConfig, false);
                    host.FrameAnalyzerConfig = cncFrame.FrameAnalyzerConfig;

                    // Each analyzer also gets a fresh rotation calculator and a bounding-plane
                    // provider built from the same frame configuration.
                    host.RotationCalculatorProvider = new RotationCalculatorFactory().Construct();

                    host.HostBoundingPlanesProvider = CncFrameUtils.CreateHostBoundingPlanesProvider(_docH, Core.SawType, _hostType, cncFrame.FrameAnalyzerConfig);

                    if (host != null)
                    {
                        // The analyzer receives a one-element list, so its results can be appended
                        // frame by frame in the original order.
                        var analysedFrames = host.Analyze(new List<CncFrame>() { cncFrame });

                        if (!CollectionUtils.IsNullOrEmptyIList(analysedFrames))
                        {
                            analyzedFrames.AddRange(analysedFrames);
                        }
                    }
                }
            }
            catch (Exception)
            {
                analyzedFrames.Clear();
            }

            return analyzedFrames;
        }

        /// <summary>
        /// Config_For_Elements reads each host's configuration from its parameter; hosts without
        /// one are sent to the mapping dialog. Any other result uses a single default configuration
        /// for all frames. An exception returns what was collected so far.
        /// </summary>
        private List<WallAndFramesWithConfig> CollectConfigsForFrames(ViewModelResult configSelectionResult, List<WallAndFrames> frames)
        {
            var creationData = new List<WallAndFramesWithConfig>();

            try
            {
                if (configSelectionResult == ViewModelResult.Config_For_Elements)
                {
                    var configNotFoundItems = new List<WallAndFrames>();
                    foreach (var frame in frames)
                    {
                        var frameAnalyzerConfig = _frameAnalyzerConfigProviderByElement.Provide(frame.FrameHost.ParentHost);
                        if (frameAnalyzerConfig != null)
                        {
                            // Both the export and advanced configurations are passed through
                            // ManageConfigBySaw before use, here and wherever a configuration is
                            // obtained.
                            frameAnalyzerConfig.ExportConfig = ExportConfiguration.ManageConfigBySaw(frameAnalyzerConfig.ExportConfig);
                            frameAnalyzerConfig.AdvancedConfig = ExportConfiguration.ManageConfigBySaw(frameAnalyzerConfig.AdvancedConfig);
                            
                            creationData.Add(new WallAndFramesWithConfig(frame, frameAnalyzerConfig));
                        }
                        else
                        {
                            configNotFoundItems.Add(frame);
                        }
                    }

                    // The mapping dialog opens only when at least one host lacked a configuration.
                    if (!CollectionUtils.IsNullOrEmptyIList(configNotFoundItems))
                    {
                        var mappedItems = MapConfigsForElements(configNotFoundItems);
                        if (!CollectionUtils.IsNullOrEmptyIList(mappedItems))
                        {
                            creationData.AddRange(mappedItems);
                        }
                        else
                        {
                            // Returning null, rather than a partial list, makes Export stop even
                            // though other frames already had configurations.
                            return null;
                        }
                    }
                }
                else
                {
                    // One instance is shared by every frame, so anything added to it later, such
                    // as part configurations in CollectConfigsForParts, is seen by all frames.
                    var frameAnalyzerConfig = new FrameAnalyzerConfiguration(_docH, true);

                    frameAnalyzerConfig.ExportConfig = ExportConfiguration.ManageConfigBySaw(frameAnalyzerConfig.ExportConfig);
                    frameAnalyzerConfig.AdvancedConfig = ExportConfiguration.ManageConfigBySaw(frameAnalyzerConfig.AdvancedConfig);
                    
                    foreach (var frame in frames)
                    {
                        creationData.Add(new WallAndFramesWithConfig(frame, frameAnalyzerConfig));
                    }
                }
            }
            catch (Exception)
            { 
            }

            return creationData;
        }

        /// <summary>
        /// Shows a dialog listing the hosts that had no configuration. Only an explicit OK result
        /// is used. Each dialog item is matched back to its frame by UniqueId; items with no
        /// matching frame or no resolvable configuration are skipped. A cancelled dialog or an
        /// exception yields an empty list.
        /// </summary>
        private List<WallAndFramesWithConfig> MapConfigsForElements(List<WallAndFrames> configNotFoundItems)
        {
            var list = new List<WallAndFramesWithConfig>();

            try
            {
                var view = new ExportConfigMappingView(new ExportConfigMappingViewModel(_docH, configNotFoundItems.Select(x => x.FrameHost.ParentHost).Cast<Element>().ToList(), "CNC Export Configuration"));
                var result = view.ShowDialog();
                // ShowDialog returns a nullable bool, so both null and false count as not
                // confirmed.
                if (result != null && result == true)
                {
                    var viewModel = view.DataContext as ExportConfigMappingViewModel;
                    foreach (var item in viewModel.Items.ToList())
                    {
                        // Matching uses UniqueId, because the dialog works on its own item objects
                        // rather than the frames.
                        var e = configNotFoundItems.Find(x => x.FrameHost.ParentHost.UniqueId == item.E.UniqueId);
                        if (e != null)
                        {
                            // The saw-adjusted configuration is written back to the item before
                            // the provider resolves a full analyzer configuration from it.
                            item.CurrentConfig = ExportConfiguration.ManageConfigBySaw(item.CurrentConfig);
                            var config = _frameAnalyzerConfigProviderByElement.Provide(item.CurrentConfig);
                            if (config != null)
                            {
                                list.Add(new WallAndFramesWithConfig(e, config));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return list;
        }

        /// <summary>
        /// Ordering uses the FramesOrderingSetup of the most common export configuration. For
        /// example, with three frames on config A and two on B, A's setup orders all five. Without
        /// a setup, without a matching Guid, or if the lookup throws, ordering is by element mark.
        /// Any other exception returns the list unchanged.
        /// </summary>
        private List<CncFrame> OrderFrameHost(List<CncFrame> framesForExport)
        {
            try
            {
                var hostElementsAll = framesForExport.Select(x => x.HostElement)?.ToList();

                if (!CollectionUtils.IsNullOrEmptyIList(hostElementsAll))
                {
                    IOrderBy<List<Element>> orderAlg = new OrderByElementMark();

                    try
                    {
                        var orderAlgs = framesForExport.Select(x => x.FrameAnalyzerConfig).ToList();
                        // GroupBy keeps first-appearance order and OrderByDescending is stable, so
                        // on a tie in counts the configuration seen first wins.
                        var orderConfig = orderAlgs.GroupBy(x => x.ExportConfig.GUID)
                                                   .OrderByDescending(x => x.Count()).FirstOrDefault()?.FirstOrDefault();
                        if (orderConfig?.ExportConfig?.FramesOrderingSetup != null)
                        {
                            var orderByInfos = _orderByCollectionProvider?.Provide();
                            // Falls back to mark ordering when the provider returns null or has no
                            // algorithm with that Guid.
                            orderAlg = orderByInfos?.Find(x => x.Guid == orderConfig?.ExportConfig.FramesOrderingSetup.Guid) ?? new OrderByElementMark();
                        }
                    }
                    catch { }

                    hostElementsAll = orderAlg.Order(hostElementsAll);

                    // Frames are sorted by the position of their host in the ordered list. A host
                    // not found gets index -1 and sorts first, and OrderBy keeps the original
                    // order among equal keys.
                    framesForExport = framesForExport.OrderBy(d => hostElementsAll.FindIndex(x => x.Id == d.HostElement.Id)).ToList();
                }
            }
            catch { }

            return framesForExport;
        }

        /// <summary>
        /// Each frame's layers are filtered by its own configuration, with the layer type forced
        /// for sheeting and paneling hosts. Frames left with no layers are dropped. No try block
        /// here, so exceptions reach Export's handler.
        /// </summary>
        private List<CncFrame> FilterOutFrameLayers(List<CncFrame> framesForExport)
        {
            var list = new List<CncFrame>();

            foreach (var e in framesForExport)
            {
                var exportLayerType = e.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportLayers;
                // For these host types the configured ExportLayers value is overridden regardless
                // of the configuration.
                if (_hostType == HostType.HostSheetingPanel)
                {
                    exportLayerType = ExporteLayersType.SheetingPanels;
                }
                else if (_hostType == HostType.HostPanelingPanel)
                {
                    exportLayerType = ExporteLayersType.PanelingPanels;
                }
                var frame = CncFrame.FilterOutLayerByExportConfiguration(e,
                    e.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig, exportLayerType);
                if (!CollectionUtils.IsNullOrEmptyIList(frame.Layers))
                {
                    list.Add(frame);
                }
            }

            return list;
        }

        /// <summary>
        /// Method checks for a selected elements for valid parameters for selected marking rules
        /// After invalid elements exclusion check if the frames still has any acceptable element
        /// </summary>
        /// <param name="selectedFramesForExport"></param>
        /// <returns>true if the method was finished without any error</returns>
        public bool CheckSelectedFramesForMemberMarkingParameters(ref List<CncFrame> selectedFramesForExport)
        {
            FrameCncExportLogger.Init();

            // The silent path is taken only when every frame's configuration skips unmarked
            // elements. All returns true on an empty list, so empty input also takes this path. A
            // member is removed when it has no naming rule or any rule item is empty for it.
            if (selectedFramesForExport.All(x => x.FrameAnalyzerConfig?.ExportConfig?.AutomaticallySkipNotMarkedElements == true))
            {
                var list = new List<CncFrame>();
                foreach (var frame in selectedFramesForExport)
                {
                    var mainFrameLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerElements));
                    if (!CollectionUtils.IsNullOrEmptyIList(mainFrameLayers))
                    {
                        foreach (var fl in mainFrameLayers)
                        {
                            // ExcludedLayerElements is replaced, not appended, with the members
                            // about to be removed. The predicate matches the RemoveAll below, so
                            // the excluded list equals what is removed.
                            fl.ExcludedLayerElements = fl.LayerElements.FindAll(x =>
                            {
                                return GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig) == null ||
                                        GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig).RuleItems.Any(rule => rule.IsValueEmpty(x));
                            });

                            fl.LayerElements.RemoveAll(x =>
                            {
                                return GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig) == null ||
                                        GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig).RuleItems.Any(rule => rule.IsValueEmpty(x));
                            });

                            // Frames with no main layer left holding members are dropped from the
                            // result without any log entry.
                            if (!CollectionUtils.IsNullOrEmptyIList(fl.LayerElements) && !list.Contains(frame))
                            {
                                // A frame is added once when any main layer still has members,
                                // even if several such layers remain.
                                list.Add(frame);
                            }
                        }
                    }
                }

                selectedFramesForExport = list;

                return true;
            }

            // The reporting path counts per main layer, so a frame with two main layers adds two
            // to these totals.
            var counter = 0;
            var totalFramesCount = selectedFramesForExport.Count;
            var totalFramesWithoutInvalidElements = 0;
            var totalFramesWithInvalidElements = 0;
            foreach (var frame in selectedFramesForExport)
            {
                var layers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerElements));
                if (CollectionUtils.IsNullOrEmptyIList(layers))
                {
                    // Frames whose main layers have no members are neither counted nor logged, but
                    // stay in the list.
                    continue;
                }
                foreach (var fl in layers)
                {
                    ProgressUtilities.SetStatus(string.Format(Ac.Mui.Localization.GetString("messageCheckingFrameElementsForMarkingParameters"), ++counter, selectedFramesForExport.Count, frame.HostElement.Id.IntegerValue));
                    var totalInvalidElementsCount = 0;
                    foreach (var member in fl.LayerElements)
                    {
                        try
                        {
                            var rule = GetMarkNameRule(member, frame.FrameAnalyzerConfig.MarkingConfig);

                            // Only members that have a rule with an empty item are logged here.
                            // Members with no rule are not logged, yet the OK branch below still
                            // removes them.
                            if (rule != null && rule.RuleItems.Any(rule1 => rule1.IsValueEmpty(member)))
                            {
                                totalInvalidElementsCount++;
                                foreach (var r in rule.RuleItems)
                                {
                                    if (r.IsValueEmpty(member))
                                    {
                                        // One log entry is written per empty rule item, so a
                                        // single member can appear several times in the report.
                                        FrameCncExportLogger.Log(new CncExportLogItem(frame.HostElement, member) { Message = string.Format(Ac.Mui.Localization.GetString("messageParameterIsEmpty"), r.DisplayName) });
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        { }
                    }

                    // A layer counts as valid unless all of its members are invalid. For example,
                    // four members with one invalid count as valid.
                    if (fl.LayerElements.Count != totalInvalidElementsCount)
                    {
                        totalFramesWithoutInvalidElements++;
                    }
                    else
                    {
                        totalFramesWithInvalidElements++;
                    }
                }
            }
            
            ProgressUtilities.SetStatus("");
            
            // With nothing logged the list is returned unchanged and the step reports success.
            if (!CollectionUtils.IsNullOrEmptyIList(FrameCncExportLogger.LogItems))
            {
                ProgressUtilities.Hide(false);

                // A false result from ShowReport aborts the export; otherwise the decision is read
                // from the dialog's DResult.
                var isOk = FrameCncExportLogger.ShowReport(totalFramesCount, totalFramesWithoutInvalidElements, totalFramesWithInvalidElements, Visibility.Visible);

                if (isOk)
                {
                    if (CncExportLogMainView.DResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return false;
                    }

                    // OK applies the same removal as the silent path. Any other dialog result
                    // keeps every member and still returns true.
                    if (CncExportLogMainView.DResult == System.Windows.Forms.DialogResult.OK)
                    {
                        var list = new List<CncFrame>();
                        foreach (var frame in selectedFramesForExport)
                        {
                            var mainFrameLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerElements));
                            if (!CollectionUtils.IsNullOrEmptyIList(mainFrameLayers))
                            {
                                foreach (var fl in mainFrameLayers)
                                {
                                    fl.ExcludedLayerElements = fl.LayerElements.FindAll(x =>
                                    {
                                        return GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig) == null ||
                                        GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig).RuleItems.Any(rule => rule.IsValueEmpty(x));
                                    });

                                    fl.LayerElements.RemoveAll(x =>
                                    {
                                        return GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig) == null ||
                                        GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig).RuleItems.Any(rule => rule.IsValueEmpty(x));
                                    });

                                    if (!CollectionUtils.IsNullOrEmptyIList(fl.LayerElements) && !list.Contains(frame))
                                    {
                                        list.Add(frame);
                                    }
                                }
                            }
                        }
                        selectedFramesForExport = list;
                    }

                    // Shows progress again only when the report was accepted; the false paths
                    // leave it hidden.
                    ProgressUtilities.Show();
                }
                else
                { return false; }
            }

            return true;
        }

        /// <summary>
        /// Works like the marking check but tests membership in the configuration's
        /// FrameElementsFiltering. It visits every non-null layer that has LayerMainElements, not
        /// only main layers. The silent path requires every frame's configuration to skip
        /// filtered-out elements.
        /// </summary>
        private bool FilterFrameMembersByConfigurationFilter(ref List<CncFrame> selectedFramesForExport)
        {
            FrameCncExportLogger.Init();

            if (selectedFramesForExport.All(x => x.FrameAnalyzerConfig?.ExportConfig?.AutomaticallySkipFilteredOutElements == true))
            {
                var list = new List<CncFrame>();
                foreach (var frame in selectedFramesForExport)
                {
                    var allMainFrameLayers = frame.Layers.FindAll(x => x != null && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
                    if (!CollectionUtils.IsNullOrEmptyIList(allMainFrameLayers))
                    {
                        foreach (var fl in allMainFrameLayers)
                        {
                            // Members and parts outside the filter are removed and appended to
                            // ExcludedLayerElements, so exclusions from the marking step are kept.
                            var nonBelongingFilter = fl.LayerElements.FindAll(x => !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));
                            fl.LayerElements?.RemoveAll(x => !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));
                            
                            var nonBelongingFilterParts = fl.LayerParts.FindAll(x => !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));
                            fl.LayerParts.RemoveAll(x => !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                            if (!CollectionUtils.IsNullOrEmptyIList(nonBelongingFilter))
                            {
                                fl.ExcludedLayerElements.AddRange(nonBelongingFilter);
                            }

                            if (!CollectionUtils.IsNullOrEmptyIList(nonBelongingFilterParts))
                            {
                                fl.ExcludedLayerElements.AddRange(nonBelongingFilterParts);
                            }
                        }
                    }

                    // A frame is kept directly when a main layer still has members after
                    // filtering.
                    var mainFrameLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerElements));
                    if (!CollectionUtils.IsNullOrEmptyIList(mainFrameLayers))
                    {
                        if (mainFrameLayers.Any(mainFrameLayer => !CollectionUtils.IsNullOrEmptyIList(mainFrameLayer.LayerElements)))
                        {
                            list.Add(frame);
                            continue;
                        }
                    }

                    // Otherwise, if any layer still has main elements and some main layer has
                    // LayerPartsWithExcluded, those main layers are flagged IsVirtual and the
                    // frame is kept.
                    if (frame.Layers.Any(x => !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements)))
                    {
                        mainFrameLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerPartsWithExcluded));
                        if (!CollectionUtils.IsNullOrEmptyIList(mainFrameLayers))
                        {
                            mainFrameLayers.ForEach(x => { x.IsVirtual = true; });
                            list.Add(frame);
                        }
                    }

                }

                selectedFramesForExport = list;

                return true;
            }

            // As in the marking check, the totals advance once per visited layer, and a layer
            // counts as valid unless all its main elements fail the filter.
            var counter = 0;
            var totalFramesCount = selectedFramesForExport.Count;
            var totalFramesWithoutInvalidElements = 0;
            var totalFramesWithInvalidElements = 0;
            foreach (var frame in selectedFramesForExport)
            {
                // Frames with no layer holding main elements are neither counted nor logged, but
                // stay in the list.
                var layers = frame.Layers.FindAll(x => x != null && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
                if (CollectionUtils.IsNullOrEmptyIList(layers))
                {
                    continue;
                }
                foreach (var fl in layers)
                {
                    ProgressUtilities.SetStatus(string.Format(Ac.Mui.Localization.GetString("messageFilteringFrameElements"), ++counter, selectedFramesForExport.Count, frame.HostElement.Id.IntegerValue));
                    var totalInvalidElementsCount = 0;
                    foreach (var member in fl.LayerMainElements)
                    {
                        try
                        {
                            if (!frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(member))
                            {
                                totalInvalidElementsCount++;
                                // Each failing member is logged once with a single message, unlike
                                // the per-rule-item entries of the marking check.
                                FrameCncExportLogger.Log(new CncExportLogItem(frame.HostElement, member) { Message = Ac.Mui.Localization.GetString("messageDoesNotMeetsFilterCriteria") });
                            }
                        }
                        catch (Exception)
                        { }
                    }

                    if (fl.LayerMainElements.Count != totalInvalidElementsCount)
                    {
                        totalFramesWithoutInvalidElements++;
                    }
                    else
                    {
                        totalFramesWithInvalidElements++;
                    }
                }
            }

            ProgressUtilities.SetStatus("");

            // With nothing logged the list is returned unchanged and the step reports success.
            if (!CollectionUtils.IsNullOrEmptyIList(FrameCncExportLogger.LogItems))
            {
                ProgressUtilities.Hide(false);

                var isOk = FrameCncExportLogger.ShowReport(totalFramesCount, totalFramesWithoutInvalidElements, totalFramesWithInvalidElements, Visibility.Visible);

                if (isOk)
                {
                    if (CncExportLogMainView.DResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return false;
                    }

                    // OK applies the removal from the silent path. Any other dialog result keeps
                    // every member and still returns true.
                    if (CncExportLogMainView.DResult == System.Windows.Forms.DialogResult.OK)
                    {
                        var list = new List<CncFrame>();
                        foreach (var frame in selectedFramesForExport)
                        {
                            var allMainFrameLayers = frame.Layers.FindAll(x => x != null && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
                            if (!CollectionUtils.IsNullOrEmptyIList(allMainFrameLayers))
                            {
                                foreach (var fl in allMainFrameLayers)
                                {
                                    var nonBelongingFilter = fl.LayerElements.FindAll(x => !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));
                                    fl.LayerElements?.RemoveAll(x => !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                                    var nonBelongingFilterParts = fl.LayerParts.FindAll(x => !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));
                                    fl.LayerParts.RemoveAll(x => !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                                    if (!CollectionUtils.IsNullOrEmptyIList(nonBelongingFilter))
                                    {
                                        fl.ExcludedLayerElements.AddRange(nonBelongingFilter);
                                    }

                                    if (!CollectionUtils.IsNullOrEmptyIList(nonBelongingFilterParts))
                                    {
                                        fl.ExcludedLayerElements.AddRange(nonBelongingFilterParts);
                                    }
                                }
                            }

                            // In this branch the keep test reads LayerMainElements of the main
                            // layers.
                            var mainFrameLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
                            if (!CollectionUtils.IsNullOrEmptyIList(mainFrameLayers))
                            {
                                if (mainFrameLayers.Any(mainFrameLayer => !CollectionUtils.IsNullOrEmptyIList(mainFrameLayer.LayerMainElements)))
                                {
                                    list.Add(frame);
                                    continue;
                                }
                            }

                            if (frame.Layers.Any(x => !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements)))
                            {
                                mainFrameLayers = frame.Layers.FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerPartsWithExcluded));
                                if (!CollectionUtils.IsNullOrEmptyIList(mainFrameLayers))
                                {
                                    mainFrameLayers.ForEach(x => { x.IsVirtual = true; });
                                    list.Add(frame);
                                }
                            }
                        }
                        selectedFramesForExport = list;
                    }

                    ProgressUtilities.Show();
                }
                else
                { return false; }
            }

            return true;
        }

        /// <summary>
        /// The stud test runs first, so a member that passes both tests gets the stud rule. A
        /// member that is neither gets null, which the marking checks treat as invalid when
        /// removing members.
        /// </summary>
        public static NamingRule GetMarkNameRule(Element member, MarkingConfigVM markingConfig)
        {
            if (TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(member))
            {
                return markingConfig.StudsMarkingRules.MarkNamingRule;
            }
            if (TotalFrameHelperUtils.IsPlateByContains(member))
            {
                return markingConfig.PlatesMarkingRules.MarkNamingRule;
            }

            return null;
        }

        /// <summary>
        /// For each frame, each part of its host without an entry in SeparatePartsConfig gets the
        /// configuration resolved from that part, adjusted for the saw. Parts with no configuration
        /// get no entry.
        /// </summary>
        private void CollectConfigsForParts(List<CncFrame> framesForExport)
        {
            try
            {
                foreach (var frame in framesForExport)
                {
                    // The host is cast with as, so a host that is not a HostObject is passed on as
                    // null.
                    var parts = AssemblyPartsByConfigUtilities.GetAllParts(frame.HostElement as HostObject);
                    if (!CollectionUtils.IsNullOrEmptyIList(parts))
                    {
                        foreach (var part in parts)
                        {
                            // When frames share the default configuration, the dictionary is
                            // shared too. This check keeps a part already added through another
                            // frame from being added twice.
                            if (!frame.FrameAnalyzerConfig.SeparatePartsConfig.ContainsKey(part.UniqueId))
                            {
                                var frameAnalyzerConfig = _frameAnalyzerConfigProviderByElement.Provide(part);
                                if (frameAnalyzerConfig != null)
                                {
                                    frameAnalyzerConfig.ExportConfig = ExportConfiguration.ManageConfigBySaw(frameAnalyzerConfig.ExportConfig);
                                    frameAnalyzerConfig.AdvancedConfig = ExportConfiguration.ManageConfigBySaw(frameAnalyzerConfig.AdvancedConfig);

                                    // Keys are part UniqueIds. An exception anywhere stops the
                                    // loop silently, and entries added so far stay in place.
                                    frame.FrameAnalyzerConfig.SeparatePartsConfig.Add(part.UniqueId, frameAnalyzerConfig);
                                }
                            }
                        }
                    }
                }
            }
            catch
            { }
        }
    }
}
