/*
 * Collects framing hosts from the Revit document, assigns an export configuration to each one,
 * builds CNC frame structures and exports them through CncFormat. Export runs the whole chain. The
 * user first picks how configurations are assigned, either read from each host or one shared
 * project configuration. The frames then pass a main-frame check, a marking-parameter check and a
 * configuration filter, are ordered by host, have their layers filtered and are analysed one by
 * one before formatting and persistence. The checking stages change layers in place, moving
 * dropped members into ExcludedLayerElements, and can replace the frame list itself.
 * FrameCncExportLogger is shared by the three checks, and each check re-initializes it first, so
 * every report lists only that stage's items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Windows;
using Ac.Mui;
using ZenveFen.CncWood.Service;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Frame;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using ZenveFen.CncWood.Service.Frame.CncFrameCreator;
using CncFrameCreator = ZenveFen.CncWood.Service.Frame.CncFrameCreator;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.CncWood.Utils;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.ExporterConfiguration.ConfigSelection.View;
using ZenveFen.CncWood.ExporterConfiguration.ConfigSelection.ViewModel;
using ZenveFen.CncWood.ExporterConfiguration.ExportConfigMapping;
using ZenveFen.Common.Ordering.Implementations;
using ZenveFen.Common.Ordering.Interfaces;
using ZenveFen.Common.Ordering.Providers;
using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportReport;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace ZenveFen.CncWood.BuisnessLogic.Export
{
    /// <summary>
    /// Document, host type, the all-frames flag and the configuration parameter names are fixed at
    /// construction; Export reads them on each call.
    /// </summary>
    public class FrameCncExporterByConfigInHost1
    {
        #region Fields
        /// <summary>
        /// Shared by the frame provider, configuration providers, analyzers and dialogs used during
        /// Export.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// Passed both to the frame data provider and to CncFormat creation, so it decides which
        /// frames are collected and how the format is built.
        /// </summary>
        private bool _allFrames;
        /// <summary>
        /// Decides which frame analyzer and bounding-plane provider are created, and for sheeting
        /// or paneling panels it overrides the configured layer type in FilterOutFrameLayers.
        /// </summary>
        private HostType _hostType;
        /// <summary>
        /// Resolves a FrameAnalyzerConfiguration either from a host element's parameters or from a
        /// configuration chosen in the mapping dialog.
        /// </summary>
        private FrameAnalyzerConfigProviderByElement _frameAnalyzerConfigProviderByElement;
        private IProvider<List<IOrderBy<List<Element>>>> _orderByCollectionProvider;
        /// <summary>
        /// Parameter names looked up on a host, as an instance or type parameter, to find its
        /// export configuration.
        /// </summary>
        private List<string> _configurarionParameterNames;
        #endregion
        #region Properties

        /// <summary>
        /// Replacing the document here does not reach the configuration provider or CncFormat,
        /// because both were given the value held at construction.
        /// </summary>
        public DocumentContainer DocH
        {
            get => _docH;
            set => _docH = value;
        }
        /// <summary>
        /// Created in the constructor from the saw type and host type. Export calls PersistData on
        /// it only after FormatDataForPersistance has succeeded on the analysed frames.
        /// </summary>
        public ICncFormat CncFormat { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// The parameter names are defaulted before the configuration provider is created, so the
        /// provider always receives a non-empty list.
        /// </summary>
        public FrameCncExporterByConfigInHost1(DocumentContainer docH,
            HostType hostType,
            bool allFrames,
            List<string> configurarionParameterNames)
        {
            _docH = docH;
            _hostType = hostType;
            _allFrames = allFrames;
            _configurarionParameterNames = configurarionParameterNames;
            // A null or empty list is replaced by two default names. Otherwise the caller's list
            // object itself is stored and used.
            if (_configurarionParameterNames.IsNullOrEmptyIList())
            {
                _configurarionParameterNames = new List<string>()
                {
                    "CNC Export Configuration",
                    "CNC Configuration",
                };
            }

            _frameAnalyzerConfigProviderByElement =
                new FrameAnalyzerConfigProviderByElement(_docH, _configurarionParameterNames);
            _orderByCollectionProvider = new ElementIdAndMarkOrderingProvider();

            // Core.SawType is read once here for the format, while the later stages read
            // Core.SawType again each time they run.
            CncFormat = CncFormatUtils.CreateMachineCncDataFormat(Core.SawType, hostType, docH, allFrames);
        }

        #endregion 
        

        #region Export logic
        /// <summary>
        /// Returns Succeeded only when every stage yields a non-empty list and both formatting and
        /// persistence return true. An empty stage result, a cancelled dialog or report, or an
        /// exception leaves the result as Cancelled.
        /// </summary>
        public Result Export()
        {
            var result = Result.Cancelled;
            try
            {
                // If the provider factory returns null, frames stays null, and the emptiness check
                // below treats that as nothing to export.
                var frameDataProvider =
                    CncFrameUtils.CreateFrameDataProvider<WallAndFrames>(_docH, _hostType, true, _allFrames);
                var frames = frameDataProvider?.Provide(_docH);

                if (!frames.IsNullOrEmptyIList())
                {
                    var configSelectionResult = SelectConfiguration(frames);
                    // None means the selection dialog was closed without a choice, so nothing
                    // further is shown or built.
                    if (configSelectionResult != ViewModelResult.None)
                    {
                        // A null result means the user dismissed the mapping dialog for hosts
                        // without a configuration, and it stops the export here.
                        var framesWithConfigs = CollectConfigsForFrames(configSelectionResult, frames);
                        if (!framesWithConfigs.IsNullOrEmptyIList())
                        {
                            // Progress is shown only after the user's configuration choices are
                            // complete, so it does not sit behind those dialogs.
                            ProgressUtilities.Show(Core.CommandName, true);

                            //01 Create frame actually
                            var cncFrameCreatoryByFrameSelection = new WallAndFrameCncFrameCreatorByConfigNameInFrame(
                                                                        Core.Material,
                                                                        TotalFrameHelperUtils
                                                                            .GetFrameWoodenNonEmptyMembers,
                                                                        FramingHostUtils.GetLayerParts,
                                                                        CncFrameUtils
                                                                            .CreateStructuralWoodenConnectorsProviderFactory());
                            // The creator pairs each host with its configuration and produces the
                            // CncFrame structures the checks below work on.
                            var framesForExport = cncFrameCreatoryByFrameSelection
                                .CreateCncFrameStructure(DocH, framesWithConfigs);

                            if (!framesForExport.IsNullOrEmptyIList())
                            {
                                //02 Check sawtype by mainFrame
                                framesForExport = CheckSelectedFramesForMainFrame(framesForExport);
                                // The main-frame check drops frames whose main layers have no
                                // content, and it returns an empty list if it fails.
                                if (!framesForExport.IsNullOrEmptyIList())
                                {
                                    //03 Check elements for missing Mark or Message Information and skip
                                    var checkForMemberMarkingResult =
                                        CheckSelectedFramesForMemberMarkingParameters(ref framesForExport);
                                    // The marking check returns false when its report is
                                    // cancelled. It can also leave the list empty when no frame
                                    // keeps marked members.
                                    if (checkForMemberMarkingResult && !framesForExport.IsNullOrEmptyIList())
                                    {
                                        //04 Filter frame members by Filter
                                        if (FilterFrameMembersByConfigurationFilter(ref framesForExport))
                                        {
                                            // Frames are ordered only after the member checks, so
                                            // ordering sees only the frames that survived them.
                                            framesForExport = OrderFrameHost(framesForExport);
                                            // Layer filtering keeps the ordered sequence and drops
                                            // frames left without layers, so the list can shrink
                                            // again here.
                                            framesForExport = FilterOutFrameLayers(framesForExport);
                                            if (!framesForExport.IsNullOrEmptyIList())
                                            {
                                                // The report stages hide and re-show progress, and
                                                // this call restores it with the command name before
                                                // analysis.
                                                ProgressUtilities.Show(Core.CommandName, true);
                                                var parsedFrames = AnalyzeFrames(framesForExport);
                                                if (!parsedFrames.IsNullOrEmptyIList())
                                                {
                                                    // Because of the short-circuit, data is persisted
                                                    // only if formatting reported success.
                                                    if (CncFormat.FormatDataForPersistance(parsedFrames) &&
                                                        CncFormat.PersistData())
                                                    {
                                                        Logger.Show("CNC Export finished. Exported files:", true);
                                                        // The logger is shown and disposed only on success.
                                                        // On any failed stage it is left as it is.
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
            }
            catch
            {

            }

            // An exception thrown anywhere in the chain is caught above, and Cancelled is
            // returned.
            return result;
        }

        /// <summary>
        /// Keeps frames that have at least one non-null main layer with content. Skipped frames are
        /// logged and shown in a report whose return value is ignored, so the user cannot cancel at
        /// this stage. On an exception, the frames accepted so far are returned.
        /// </summary>
        private List<CncFrame> CheckSelectedFramesForMainFrame(List<CncFrame> framesForExport)
        {
            List<CncFrame> result = new List<CncFrame>();
            try
            {
                // Starting a fresh log means the report shows only frames skipped by this check.
                FrameCncExportLogger.Init();

                // count frames for report
                int totalFramesCount = framesForExport.Count;
                // These counts are per frame. A frame is either exported or skipped, so the two
                // counts add up to totalFramesCount.
                int exportFramesCount = 0;
                int skippedFramesCount = 0;
                // Memberprocessing
                foreach (var frame in framesForExport)
                {
                    // The default content test looks at LayerElements.
                    var mainFrameLayers =  frame.Layers.FindAll(x=>x != null 
                                                                   && x.IsMain 
                                                                   && !x.LayerElements.IsNullOrEmptyIList());
                    // For these two machine types, the first test is replaced by one on
                    // LayerMainElements.
                    if (Core.SawType == CncType.UtMachine || Core.SawType == CncType.UzMachine)
                    {
                        mainFrameLayers = frame.Layers.FindAll(x => x != null
                                                                    && x.IsMain
                                                                    && !x.LayerMainElements.IsNullOrEmptyIList());
                    }


                    // The fallback keeps a frame whose main layer has, for example, no elements
                    // but two entries in LayerPartsWithExcluded.
                    if (mainFrameLayers.IsNullOrEmptyIList())
                    {
                        mainFrameLayers = frame.Layers.FindAll(x => x != null
                                                                       && x.IsMain
                                                                       && !x.LayerPartsWithExcluded.IsNullOrEmptyIList());
                    }

                    if (!mainFrameLayers.IsNullOrEmptyIList())
                    {
                        result.Add(frame);
                        exportFramesCount++;
                    }
                    else
                    {
                        // One log item is written per skipped frame, with the host element given
                        // as both host and member.
                        skippedFramesCount++;
                        FrameCncExportLogger.Log(new CncExportLogItem(frame.HostElement,frame.HostElement)
                        { Message = Localization.GetString("messageMainFrameDoesNotContainsAnyElements") });
                    }
                }



                // The report appears only when at least one frame was skipped. Progress is hidden
                // while it is open and shown again afterwards.
                if (!FrameCncExportLogger.LogItems.IsNullOrEmptyIList())
                {
                    ProgressUtilities.Hide(false);
                    FrameCncExportLogger.ShowReport(totalFramesCount, exportFramesCount, skippedFramesCount, Visibility.Collapsed);
                    ProgressUtilities.Show();
                }


            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Shows the configuration selection dialog and returns the user's choice. The two flags it
        /// passes are computed from the hosts' configuration parameters.
        /// </summary>
        private ViewModelResult SelectConfiguration(List<WallAndFrames> frames)
        {
            // True if any host has one of the configuration parameters, whether or not it holds a
            // value.
            var hasConfigInFrame = frames.Any(he => ParameterUtils
                .GetParameter_InstanceOrType(he.FrameHost.ParentHost, _configurarionParameterNames) != null);
            // True only if some host's configuration parameter holds a non-blank string value. A
            // missing parameter yields an empty string here.
            var hasConfigInProject = frames.Any(he => !string
                .IsNullOrWhiteSpace(ParameterUtils.GetParameterValueAsStringNotNullable(ParameterUtils
                    .GetParameter_InstanceOrType(he.FrameHost.ParentHost, _configurarionParameterNames), "")));

            IConfigurationSelectionViewModel<ExportConfiguration> configSelectionViewModel =
                new ExportConfigSelectionViewModel(_docH, hasConfigInFrame, hasConfigInProject);

            ConfigSelectionViewShower<ExportConfiguration> configSelectionViewShower =
                new ConfigSelectionViewShower<ExportConfiguration>();
            // The second argument is the fallback text used for the dialog title.
            return configSelectionViewShower.ShowConfigSelection(configSelectionViewModel,
                            Localization.GetString("labelSelectCNCExportConfiguration",
                                "Select CNC Export Configuration"));
        }


        /// <summary>
        /// Builds a separate analyzer for each frame, because every frame can have its own analyzer
        /// config. An exception stops the loop and discards the frames parsed so far.
        /// </summary>
        private List<IParsedHost> AnalyzeFrames(List<CncFrame> framesForExport)
        {
            List<IParsedHost> parsedFrames = new List<IParsedHost>();
            try
            {
                int i = 0;
                foreach (var frame in framesForExport)
                {
                    // The counter is pre-incremented, so with 3 frames the status reads positions
                    // 1, 2 and 3 of 3, together with the host id and mark.
                    ProgressUtilities.SetStatus(ProgressMessagesService.GetFormattedMessage("AnalyzingFrame", new List<object>{ ++i ,framesForExport.Count , frame.HostElement.Id.IntegerValue , frame.HostElement.GetMark()}));

                    var structureAnalyzer = CncFrameUtils.CreateHostFrameAnalyzer(Core.SawType, _docH, _hostType, frame.FrameAnalyzerConfig, false);
                    // The frame's configuration is also assigned to the analyzer directly,
                    // alongside passing it to the factory.
                    structureAnalyzer.FrameAnalyzerConfig = frame.FrameAnalyzerConfig;
                    structureAnalyzer.RotationCalculatorProvider = new RotationCalculatorFactory().Construct();
                    structureAnalyzer.HostBoundingPlanesProvider = CncFrameUtils.CreateHostBoundingPlanesProvider(_docH, Core.SawType,
                        _hostType, frame.FrameAnalyzerConfig);
                    if (structureAnalyzer != null)
                    {
                        // Each analyzer gets a one-frame list, and its results are appended in
                        // frame order.
                        var resultParsedHost = structureAnalyzer.Analyze(new List<CncFrame>{frame});
                        if (!resultParsedHost.IsNullOrEmptyIList())
                        {
                            parsedFrames.AddRange(resultParsedHost);
                        }
                    }
                }
            }
            catch (Exception)
            {
                parsedFrames.Clear();
            }

            return parsedFrames;
        }

        /// <summary>
        /// In ReadFromElements mode, each host's own configuration is used, and hosts without one
        /// go to the mapping dialog. Any other selection builds one configuration from the document
        /// for all frames. On an exception, the pairs collected so far are returned.
        /// </summary>
        private List<CncFrameCreator.WallAndFramesWithConfig> CollectConfigsForFrames(ViewModelResult configSelectionResult,
            List<WallAndFrames> frames)
        {
            List<CncFrameCreator.WallAndFramesWithConfig> framesWithConfigs =
                new List<CncFrameCreator.WallAndFramesWithConfig>();
            try
            {
                if (configSelectionResult == ViewModelResult.ReadFromElements)
                {
                    List<WallAndFrames> namePreview = new List<WallAndFrames>();
                    foreach (var he in frames)
                    {
                        // The configuration is read from the host's parent element, using the
                        // parameter names given at construction.
                        var config = _frameAnalyzerConfigProviderByElement.Provide(he.FrameHost.ParentHost);
                        if(config!=null)
                        {
                            // Both the export and advanced configurations pass through
                            // ManageConfigBySaw before use, as in the other two paths.
                            config.ExportConfig = ExportConfiguration.ManageConfigBySaw(config.ExportConfig);
                            config.AdvancedConfig = ExportConfiguration.ManageConfigBySaw(config.AdvancedConfig);
                            framesWithConfigs.Add(new CncFrameCreator.WallAndFramesWithConfig(he, config));
                        }
                        else
                        {
                            // Hosts without a configuration are gathered and resolved together in
                            // a single mapping dialog.
                            namePreview.Add(he);
                        }
                    }

                    if (!namePreview.IsNullOrEmptyIList())
                    {
                        var notFoundConfigResult = MapConfigsForElements(namePreview);
                        if (!notFoundConfigResult.IsNullOrEmptyIList())
                        {
                            framesWithConfigs.AddRange(notFoundConfigResult);
                        }
                        else
                        {
                            // Returning null discards even the frames that already had
                            // configurations. For example, if 3 of 5 hosts have one and the
                            // mapping dialog is cancelled, Export stops with Cancelled.
                            return null;
                        }
                    }
                }
                else
                {
                    // A single configuration object is shared by reference by every frame, so a
                    // change made through one frame's FrameAnalyzerConfig is seen by all of them.
                    var config = new FrameAnalyzerConfiguration(_docH, true);
                    config.ExportConfig = ExportConfiguration.ManageConfigBySaw(config.ExportConfig);
                    config.AdvancedConfig = ExportConfiguration.ManageConfigBySaw(config.AdvancedConfig);
                    foreach (var he in frames)
                    {
                        framesWithConfigs.Add(new CncFrameCreator.WallAndFramesWithConfig(he, config));

                    }
                }

            }
            catch
            {

            }

            return framesWithConfigs;

        }

        /// <summary>
        /// Shows a modal dialog where the user assigns configurations to hosts that had none.
        /// Results are built only when the dialog returns true. A host whose chosen configuration
        /// cannot be provided is left out, and an exception yields the pairs built so far.
        /// </summary>
        private List<CncFrameCreator.WallAndFramesWithConfig> MapConfigsForElements(List<WallAndFrames> configNotFoundItems)
        {
            List<CncFrameCreator.WallAndFramesWithConfig> result = new List<CncFrameCreator.WallAndFramesWithConfig>();
            try
            {
                ExportConfigMappingView resultExportConfigMappingView = new ExportConfigMappingView(
                    new ExportConfigMappingViewModel(_docH,
                        configNotFoundItems.Select(x => x.FrameHost.ParentHost).Cast<Element>().ToList(),
                        "CNC Export Configuration"));
                // GetValueOrDefault treats a null dialog result the same as false, which returns
                // an empty list.
                if (resultExportConfigMappingView.ShowDialog().GetValueOrDefault())
                {
                    // If the DataContext is not this view model, itemsSelection is null, the loop
                    // below throws, and the catch returns the empty result.
                    var itemsSelection = (resultExportConfigMappingView.DataContext as ExportConfigMappingViewModel)?.
                        Items.ToList();
                    foreach (var item in itemsSelection)
                    {
                        // Dialog items are matched back to their frames by UniqueId. The first
                        // matching frame is used.
                        var newTag = configNotFoundItems.Find(x => x.FrameHost.ParentHost.UniqueId == item.E.UniqueId);
                        if (newTag != null)
                        {
                            // The saw-adjusted configuration is written back onto the dialog item
                            // before a frame configuration is built from it.
                            item.CurrentConfig = ExportConfiguration.ManageConfigBySaw(item.CurrentConfig);
                            var config = _frameAnalyzerConfigProviderByElement.Provide(item.CurrentConfig);
                            if (config != null)
                            {
                                result.Add(new CncFrameCreator.WallAndFramesWithConfig(newTag, config));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ignored
            }

            return result;
        }

        /// <summary>
        /// Sorts the host elements with OrderByElementsId, then orders the frames by each host's
        /// position in that sorted list. If anything throws, the input list is returned unchanged.
        /// </summary>
        private List<CncFrame> OrderFrameHost(List<CncFrame> framesForExport)
        {
            try
            {
                var hostElements = framesForExport.Select(x => x.HostElement)?.ToList();
                if (!hostElements.IsNullOrEmptyIList())
                {
                    IOrderBy<List<Element>> orderBy = new OrderByElementsId();
                    hostElements = orderBy.Order(hostElements);

                    // OrderBy is stable, so frames that share a host keep their relative order.
                    // FindIndex runs once per frame over the sorted hosts.
                    framesForExport = framesForExport.OrderBy(d => hostElements
                        .FindIndex(x => x.Id == d.HostElement.Id)).ToList();
                }



            }
            catch
            {

            }

            return framesForExport;
        }

        /// <summary>
        /// Applies the per-frame layer selection and drops frames left with no layers. There is no
        /// catch here, so an exception falls through to Export's catch.
        /// </summary>
        private List<CncFrame> FilterOutFrameLayers(List<CncFrame> framesForExport)
        {
            var resultFrames = new List<CncFrame>();
            foreach (var frame in framesForExport)
            {
                // The layer type comes from the frame's own export configuration.
                ExporteLayersType exporteLayersType = frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportLayers;
                // Panel host types override the configured layer type, so sheeting and paneling
                // exports always use their matching panel layers.
                if (_hostType == HostType.HostSheetingPanel)
                {
                    exporteLayersType = ExporteLayersType.SheetingPanels;
                }
                else if (_hostType == HostType.HostPanelingPanel)
                {
                    exporteLayersType = ExporteLayersType.PanelingPanels;
                }
                // The filtered frame returned here, not the input frame, is what goes on to
                // analysis.
                var filteredFrame =
                    CncFrame.FilterOutLayerByExportConfiguration(frame,frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig, exporteLayersType);
                if (!filteredFrame.Layers.IsNullOrEmptyIList())
                {
                    resultFrames.Add(filteredFrame);
                }
            }

            return resultFrames;
        }

        /// <summary>
        /// Chooses the mark naming rule by member kind. The stud test runs first, so a member that
        /// matches both tests gets the stud rule. Members that match neither get null.
        /// </summary>
        public static NamingRule GetMarkNameRule(Element member ,MarkingConfigVM markingConfig)
        {
            if (TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(member))
            {
                return markingConfig.StudsMarkingRules.MarkNamingRule;
            }
            else if(TotalFrameHelperUtils.IsPlateByContains(member))
            {
                return markingConfig.PlatesMarkingRules.MarkNamingRule;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// One branch removes unmarked members automatically. The other logs each empty rule value,
        /// shows a report, and removes members only when the user confirms with OK. Returns false
        /// when the report is cancelled or closed without confirmation. The list is replaced
        /// through the ref parameter.
        /// </summary>
        public bool CheckSelectedFramesForMemberMarkingParameters(ref List<CncFrame> selectedFramesForExport)
        {

                // Members count as unmarked when their rule is null or any rule item is empty, as
                // below.
                FrameCncExportLogger.Init();

                // check for AutomaticallySkipNotmarkedelements
                if (selectedFramesForExport.All(x =>
                        x.FrameAnalyzerConfig?.ExportConfig?.AutomaticallySkipNotMarkedElements is true))
                {
                    // The silent path applies only when every frame's export configuration enables
                    // auto-skip. One frame without it sends all of them to the report path.
                    var resultSelectedFramesForExport = new List<CncFrame>();
                    foreach (var frame in selectedFramesForExport)
                    {
                        var mainFrameLayers = frame.Layers.FindAll(x => x != null
                                                                        && x.IsMain
                                                                        && !x.LayerElements.IsNullOrEmptyIList());
                        if (!mainFrameLayers.IsNullOrEmptyIList())
                        {
                            foreach (var mainFrameLayer in mainFrameLayers)
                            {
                                // This assignment replaces the layer's excluded list instead of
                                // appending to it. The excluded members are captured before they
                                // are removed.
                                mainFrameLayer.ExcludedLayerElements = mainFrameLayer.LayerElements
                                    .FindAll(x => GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig) is null
                                                        || GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig)
                                                        .RuleItems
                                                        .Any(rule => rule.IsValueEmpty(x)));
                                // A member with a null rule is removed here as well as one with an
                                // empty rule item.
                                mainFrameLayer.LayerElements.RemoveAll(x => GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig) is null
                                                                    || GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig)
                                                                    .RuleItems
                                                                    .Any(rule => rule.IsValueEmpty(x)));
                                // Only frames that still have main-layer members after removal are
                                // kept. A frame whose main layers all empty out is dropped.
                                if (!mainFrameLayer.LayerElements.IsNullOrEmptyIList()
                                    && !resultSelectedFramesForExport.Contains(frame))
                                {
                                    // A frame with several main layers that keep members is added
                                    // only once.
                                    resultSelectedFramesForExport.Add(frame);
                                }
                            }
                        }
                    }

                    selectedFramesForExport = resultSelectedFramesForExport;
                    return true;
                }

                // count for report
                int totalFramesCount = selectedFramesForExport.Count;
                // Exported and skipped counts are per main layer, while totalFramesCount is per
                // frame.
                int checkedLayersCount = 0;
                int exportFramesCountCount = 0;
                int skippedFramesCount = 0;
                // Memberprocessing
                foreach (var frame in selectedFramesForExport)
                {
                    var mainFrameLayers = frame.Layers.FindAll(x => x != null
                                                                    && x.IsMain
                                                                    && !x.LayerElements.IsNullOrEmptyIList());
                    if (!mainFrameLayers.IsNullOrEmptyIList())
                    {
                        foreach (var mainFrameLayer in mainFrameLayers)
                        {
                            ProgressUtilities.SetStatus(
                                string.Format(Localization.GetString("messageCheckingFrameElementsForMarkingParameters"), ++checkedLayersCount,
                                    selectedFramesForExport.Count, frame.HostElement.Id.IntegerValue));

                            // count member by skipping requred item
                            int hasErrorsItemsCount = 0;
                            foreach (var member in mainFrameLayer.LayerElements)
                            {
                                // A failing member is skipped without counting it, so the rest of
                                // the layer is still checked.
                                try
                                {
                                    var markRule = GetMarkNameRule(member, frame.FrameAnalyzerConfig.MarkingConfig);
                                    // Unlike the removal code, a member with a null rule is
                                    // neither counted nor logged here.
                                    if (markRule != null && markRule.RuleItems.Any(rule => rule.IsValueEmpty(member)))
                                    {
                                        hasErrorsItemsCount++;
                                        // A member is counted once but logged once per empty rule
                                        // item, so a member with two empty items gives 1 count and
                                        // 2 log entries.
                                        foreach (var rule in markRule.RuleItems)
                                        {
                                            if (rule.IsValueEmpty(member))
                                            {
                                                FrameCncExportLogger.Log(new CncExportLogItem(frame.HostElement,
                                                        member)
                                                { Message = string.Format(Localization.GetString("messageParameterIsEmpty"), rule.DisplayName) });
                                            }
                                        }

                                    }
                                }
                                catch
                                {
                                }


                            }

                            // A layer counts as skipped only when every member had an error. For
                            // example, 4 members with 4 errors is skipped, while 4 members with 3
                            // errors is exported.
                            if (mainFrameLayer.LayerElements.Count != hasErrorsItemsCount)
                            {
                                exportFramesCountCount++;

                            }
                            else
                            {
                                skippedFramesCount++;
                            }
                        }
                    }
                }

                ProgressUtilities.SetStatus("");
                // Without log items no report is shown, and the list is returned unchanged. That
                // includes members with a null rule, which are removed only by the removal code.
                if (!FrameCncExportLogger.LogItems.IsNullOrEmptyIList())
                {
                    ProgressUtilities.Hide(false);
                    // A false return from ShowReport is handled like a cancel.
                    if (FrameCncExportLogger.ShowReport(totalFramesCount, exportFramesCountCount, skippedFramesCount,
                            Visibility.Visible))
                    {
                        // The user's choice is read from a static property on the report view
                        // after the dialog closes.
                        if (CncExportLogMainView.DResult == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return false;
                        }
                        else if (CncExportLogMainView.DResult == System.Windows.Forms.DialogResult.OK)
                        {
                            // On OK, members are removed by the same test as the silent path. Any
                            // other dialog result keeps the list unchanged but still returns true.
                            var resultSelectedFramesForExport = new List<CncFrame>();

                            foreach (var frame in selectedFramesForExport)
                            {
                                var mainFrameLayers = frame.Layers.FindAll(x => x != null
                                                                                && x.IsMain
                                                                                && !x.LayerElements
                                                                                    .IsNullOrEmptyIList());
                                if (!mainFrameLayers.IsNullOrEmptyIList())
                                {
                                    foreach (var mainFrameLayer in mainFrameLayers)
                                    {
                                        // As in the silent path, the excluded list is replaced
                                        // rather than appended to.
                                        mainFrameLayer.ExcludedLayerElements = mainFrameLayer.LayerElements
                                            .FindAll(x => GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig) is null
                                                                || GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig)
                                                                .RuleItems
                                                                .Any(rule => rule.IsValueEmpty(x)));

                                        mainFrameLayer.LayerElements.RemoveAll(x => GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig) is null
                                                                            || GetMarkNameRule(x, frame.FrameAnalyzerConfig.MarkingConfig)
                                                                                .RuleItems
                                                                                .Any(rule => rule.IsValueEmpty(x)));
                                        if (!mainFrameLayer.LayerElements.IsNullOrEmptyIList()
                                            && !resultSelectedFramesForExport.Contains(frame))
                                        {
                                            // As in the auto-skip path, a frame is added only
                                            // once here.
                                            resultSelectedFramesForExport.Add(frame);
                                        }
                                    }
                                }

                            }

                            selectedFramesForExport = resultSelectedFramesForExport;
                        }

                        // Progress is shown again only when the report was not cancelled, so
                        // Export continues with a visible progress window.
                        ProgressUtilities.Show();
                    }
                    else
                    {
                        //cancel
                        return false;
                    }
                }

                 return true;
        }

        /// <summary>
        /// Removes members that the configuration's element filter rejects, either silently when
        /// every frame enables it or after a report the user confirms. Unlike the marking check,
        /// the layers are chosen by LayerMainElements whether or not they are main layers. Rejected
        /// members are appended to ExcludedLayerElements, so earlier exclusions are kept.
        /// </summary>
        private bool FilterFrameMembersByConfigurationFilter(ref List<CncFrame> selectedFramesForExport)
        {
                FrameCncExportLogger.Init();
                // check for AutomaticallySkipFilteredOutElements

                if (selectedFramesForExport.All(x =>
                        x.FrameAnalyzerConfig?.ExportConfig?.AutomaticallySkipFilteredOutElements is true))
                {
                    // The silent path applies only when every frame enables
                    // AutomaticallySkipFilteredOutElements.
                    var resultSelectedFramesForExport = new List<CncFrame>();
                    foreach (var frame in selectedFramesForExport)
                    {
                        // Main status is not required here, so any non-null layer with main
                        // elements is filtered.
                        var mainFrameLayers = frame.Layers.FindAll(x => x != null
                                                                        && !x.LayerMainElements.IsNullOrEmptyIList());
                        if (!mainFrameLayers.IsNullOrEmptyIList())
                        {
                            foreach (var frameLayer in mainFrameLayers)
                            {
                                // Rejected elements and parts are captured before removal so they
                                // can be recorded as excluded.
                                var elements = frameLayer.LayerElements.FindAll(x =>
                                        !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));
                                frameLayer.LayerElements?.RemoveAll(x =>
                                        !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                                var parts = frameLayer.LayerParts.FindAll(x =>
                                    !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));
                                frameLayer.LayerParts.RemoveAll(
                                            x => !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));
                                if (!elements.IsNullOrEmptyIList())
                                {
                                    // Appending keeps the members that the marking check already
                                    // excluded on this layer.
                                    frameLayer.ExcludedLayerElements.AddRange(elements);
                                }
                                if (!parts.IsNullOrEmptyIList())
                                {
                                    frameLayer.ExcludedLayerElements.AddRange(parts);
                                }
                            }
                        }

                        // A frame is kept outright when a main layer still has elements after
                        // filtering.
                        var resultFrameLayers = frame.Layers.FindAll(x => x != null
                                                                        && x.IsMain
                                                                        && !x.LayerElements.IsNullOrEmptyIList());
                        if (!resultFrameLayers.IsNullOrEmptyIList())
                        {
                            if (resultFrameLayers.Any(mainFrameLayer => !mainFrameLayer.LayerElements.IsNullOrEmptyIList()))
                            {
                                resultSelectedFramesForExport.Add(frame);

                            }
                        }
                        else
                        {
                            // Otherwise the frame can still be kept when some layer has main
                            // elements and a main layer has parts recorded as excluded.
                            if (frame.Layers.Any(x => !x.LayerMainElements.IsNullOrEmptyIList()))
                            {
                                resultFrameLayers = frame.Layers.FindAll(x => x != null
                                                                        && x.IsMain
                                                                        && !x.LayerPartsWithExcluded
                                                                            .IsNullOrEmptyIList());
                                if (!resultFrameLayers.IsNullOrEmptyIList())
                                {
                                    // Main layers kept only through their excluded parts are
                                    // flagged IsVirtual.
                                    resultFrameLayers.ForEach(x => x.IsVirtual = true);
                                    resultSelectedFramesForExport.Add(frame);
                                }
                            }
                        }
                    }

                    selectedFramesForExport = resultSelectedFramesForExport;
                    return true;
                }
                // count frames for report
                var totalFramesCount = selectedFramesForExport.Count;
                // As in the marking check, the exported and skipped counts are per layer, while
                // the total counts frames.
                int filteredLayersCount = 0;
                int exportFramesCount = 0;
                int skippedFramesCount = 0;
                // Memberprocessing
                foreach (var frame in selectedFramesForExport)
                {


                    var frameLayers = frame.Layers.FindAll(x => x != null
                                                                && !x.LayerMainElements.IsNullOrEmptyIList());
                    if (!frameLayers.IsNullOrEmptyIList())
                    {
                        foreach (var frameLayer in frameLayers)
                        {
                            ProgressUtilities.SetStatus(
                            string.Format(Localization.GetString("messageFilteringFrameElements"), ++filteredLayersCount, selectedFramesForExport.Count,
                                frame.HostElement.Id.IntegerValue));

                            int hasErrorsItemsCount = 0;
                            // Only LayerMainElements are checked and logged, although the removal
                            // acts on LayerElements and LayerParts.
                            foreach (var element in frameLayer.LayerMainElements)
                            {
                                // A failing filter test on one element skips only that element.
                                try
                                {
                                    if (!frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(element))
                                    {
                                        hasErrorsItemsCount++;
                                        FrameCncExportLogger.Log(new CncExportLogItem(frame.HostElement, element)
                                        { Message = Localization.GetString("messageDoesNotMeetsFilterCriteria") });
                                    }
                                }
                                catch
                                {
                                }
                            }

                            // A layer counts as skipped only when all of its main elements fail
                            // the filter.
                            if (frameLayer.LayerMainElements.Count != hasErrorsItemsCount)
                            {
                                exportFramesCount++;
                            }
                            else
                            {
                                skippedFramesCount++;
                            }
                        }
                    }

                }
                ProgressUtilities.SetStatus("");
                // Without log items the list passes through unchanged, and no report or dialog is
                // shown.
                if (!FrameCncExportLogger.LogItems.IsNullOrEmptyIList())
                {
                    ProgressUtilities.Hide(false);
                    // A false return from ShowReport ends the export the same way as Cancel.
                    if (FrameCncExportLogger.ShowReport(totalFramesCount, exportFramesCount, skippedFramesCount,
                            Visibility.Visible))
                    {
                        if (CncExportLogMainView.DResult == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return false;
                        }
                        else if (CncExportLogMainView.DResult == System.Windows.Forms.DialogResult.OK)
                        {
                            // On OK, the filter is applied by the same removal as the silent path.
                            // Any other result keeps the list and returns true.
                            var resultSelectedFramesForExport = new List<CncFrame>();
                            foreach (var frame in selectedFramesForExport)
                            {
                                var frameLayers = frame.Layers.FindAll(x => x != null
                                                                                && !x.LayerMainElements
                                                                                    .IsNullOrEmptyIList());
                                if (!frameLayers.IsNullOrEmptyIList())
                                {
                                    foreach (var frameLayer in frameLayers)
                                    {
                                        var elements = frameLayer.LayerElements.FindAll(x =>
                                                !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));
                                        frameLayer.LayerElements?.RemoveAll(x =>
                                                !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                                        var parts = frameLayer.LayerParts.FindAll(x =>
                                            !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));
                                        frameLayer.LayerParts.RemoveAll(
                                                        x => !frame.FrameAnalyzerConfig.FrameElementsFiltering.Belongs(x));

                                        if (!elements.IsNullOrEmptyIList())
                                        {
                                            frameLayer.ExcludedLayerElements.AddRange(elements);
                                        }
                                        if (!parts.IsNullOrEmptyIList())
                                        {
                                            frameLayer.ExcludedLayerElements.AddRange(parts);
                                        }

                                    }
                                }

                                // The keep test here uses LayerMainElements on main layers, while
                                // the silent path tests LayerElements.
                                var resultFrameLayers = frame.Layers.FindAll(x => x != null
                                                                        && x.IsMain
                                                                        && !x.LayerMainElements.IsNullOrEmptyIList());
                                if (!resultFrameLayers.IsNullOrEmptyIList())
                                {
                                    if (resultFrameLayers.Any(mainFrameLayer => !mainFrameLayer.LayerMainElements.IsNullOrEmptyIList()))
                                    {
                                        resultSelectedFramesForExport.Add(frame);
                                        // Continue skips the virtual-layer fallback for frames
                                        // already kept.
                                        continue;
                                    }
                                }

                                //main frame does not exists
                                if (frame.Layers.Any(x => !x.LayerMainElements.IsNullOrEmptyIList()))
                                {
                                    // The fallback marks main layers that only have excluded parts
                                    // as IsVirtual and keeps the frame.
                                    resultFrameLayers = frame.Layers.FindAll(x => x != null
                                                                                  && x.IsMain
                                                                                  && !x.LayerPartsWithExcluded
                                                                                      .IsNullOrEmptyIList());
                                    if (!resultFrameLayers.IsNullOrEmptyIList())
                                    {
                                        resultFrameLayers.ForEach(x => x.IsVirtual = true);
                                        resultSelectedFramesForExport.Add(frame);
                                    }
                                }


                            }

                            selectedFramesForExport = resultSelectedFramesForExport;
                        }

                        // Progress is restored only after a report that was not cancelled.
                        ProgressUtilities.Show();
                    }
                    else
                    {
                        //cancel
                        return false;
                    }
                }

                // Reached when no report was needed or the user confirmed it. Either way the
                // export goes on.
                return true;
        }

        #endregion
    }
}
