/*
 * Runs one add-in command against the active Revit document, either opening a configuration window
 * or exporting framing data to CNC files. The caller sets uiApp, TransactionName and action, then
 * calls Start; StartProtected prepares culture and app domain, opens a transaction, picks the work
 * by matching action, and commits only when Result ends as Succeeded. ExportFrame checks the
 * stored export configurations, then sends each export down one of three routes chosen by host
 * type and the static SawType. SawType, CommandName and GLOBAL_STATE are static, so every instance
 * and the exporters share them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using ZenveFen.CommonControls;
using ZenveFen.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using ZenveFen.CncWood.BuisnessLogic.Export;
using ZenveFen.CncWood.BuisnessLogic.Providers;
using ZenveFen.CncWood.Commands;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.ExporterConfiguration.ConfigSelection.View;
using ZenveFen.CncWood.ExporterConfiguration.ConfigSelection.ViewModel;
using ZenveFen.CncWood.Properties;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Export;
using ZenveFen.CncWood.Service.Frame;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.CncWood.UI.Configuration.MainExportConfiguration;
using ZenveFen.Common.Filtering.Model;
using ZenveFen.Common.Ordering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Common.UI;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using ZenveFen.Revit.WPFStyles;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Utilities;
using Autodesk.Revit.UI;
using Ac.Mui;
using Ac.Mui.Utils;


namespace ZenveFen.CncWood
{
    class Core
    {
        /// <summary>
        /// Shared by all instances and read on every call by
        /// ConstructAdvancedExportSettingsVisibility and ExportFrame, so changing it changes which
        /// tabs appear and which exporter route is taken from then on.
        /// </summary>
        public static CncType SawType = CncType.CNCSaw;
        public static StructuralMaterialType Material = StructuralMaterialType.Wood;

        /// <summary>
        /// Outcome of the dispatched action; only Succeeded leads to a commit. The configure-paths,
        /// export-parameters and help actions do not assign it, so for them it stays Failed and the
        /// transaction is rolled back.
        /// </summary>
        public Result Result;
        /// <summary>
        /// Must be set before Start; StartProtected and the export and window methods read the
        /// active document through it.
        /// </summary>
        public UIApplication uiApp;
        /// <summary>
        /// Used as the Revit transaction name and copied into the static CommandName when
        /// StartProtected runs.
        /// </summary>
        public string TransactionName;
        public static string CommandName;

        private Document _doc;
        private UIDocument _uidoc;



        /// <summary>
        /// Compared against the case labels in StartProtected; a value matching no case runs
        /// nothing and leaves Result as Failed.
        /// </summary>
        public string action;
        public string actionParam;

        /// <summary>
        /// Opened by StartProtected before the action runs and closed there by commit or rollback,
        /// so every model change made by the action falls inside it.
        /// </summary>
        private Transaction _transaction;

        /// <summary>
        /// Opens the modal storage-location dialog, seeded with the currently active location, and
        /// restores any saved window size and position; any exception is swallowed, so a failure
        /// just leaves the dialog unshown.
        /// </summary>
        void ConfigureConfigurationPaths()
        {
            try
            {
                ConfigurePaths form = new ConfigurePaths(cEHelp.GetHelpURL());
                form.Title = Localization.GetString("cConfigureConfigurationPaths");
                form.groupBox1.Header = Localization.GetString("groupBoxSelectWhereToStoreConfigFiles");
                form.Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/ZenveFen.CncWood;component/Resources/icon_16x16_FileLocation.png", UriKind.RelativeOrAbsolute));
                var activeCconfigLoc = GetActiveConfigurationsLocation();
                form.DataContext = ConfigurationPathConfig.GetSettings(true, activeCconfigLoc);
                // When a saved layout is returned, sizing and startup placement are switched to
                // Manual; WPF would otherwise size the window to its content and centre it,
                // ignoring the stored values.
                var settings = ConfigurableWindowSettings.Get("ConfigurePathsWindowSettings.xml");
                if (settings != null)
                {
                    form.SizeToContent = System.Windows.SizeToContent.Manual;
                    form.Width = settings.WindowSize.Width;
                    form.Height = settings.WindowSize.Height;
                    form.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                    form.Left = settings.WindowLocation.X;
                    form.Top = settings.WindowLocation.Y;
                }
                // Attached before ShowDialog so the layout is saved when the user closes this
                // dialog.
                form.Closing += form_configurePathsClosing;
                form.ShowDialog();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Falls back to the "Export Configuration" folder under the tool's application data
        /// folder; for example, if the settings hold no path, GetPath gives null and that default
        /// is returned.
        /// </summary>
        public static string GetActiveConfigurationsLocation()
        {
            var defaultConfigPath = Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), "Export Configuration");
            return ConfigurationPathConfig.GetSettings(true, defaultConfigPath).GetPath() ?? defaultConfigPath;
        }

        /// <summary>
        /// Saves the closing window's size and position under the same file name that
        /// ConfigureConfigurationPaths reads, so the two names must stay equal; errors are ignored
        /// so closing is never blocked.
        /// </summary>
        public static void form_configurePathsClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                var form = ((System.Windows.Window)sender);
                var settings = new ConfigurableWindowSettings()
                {
                    WindowSize = new Size(form.Width, form.Height),
                    WindowLocation = new System.Windows.Point(form.Left, form.Top)
                };
                settings.Persist("ConfigurePathsWindowSettings.xml");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds five filter view models, three from the frame filters and two from the part
        /// filters, and opens the advanced configuration window over the "CNC Configurations"
        /// folder of the active location. Returns Succeeded only when the dialog returns true; a
        /// cancel, a null result or any exception gives Cancelled.
        /// </summary>
        public static Result ShowAdvancedExportConfigWindow(DocumentContainer docH)
        {
            try
            {
                GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
                var filtersForFrames = FiltersProvider.CollectFrameElementAvailableFilters(docH, true);
                // Select(x => x).ToList() gives each view model its own list instance, so changes
                // to one list do not appear in another.
                var bf3ElemVm = FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(filtersForFrames
                    .Select(x => x).ToList());
                var bf3FVm = FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(filtersForFrames
                    .Select(x => x).ToList());
                var bf3AVm = FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(filtersForFrames
                    .Select(x => x).ToList());

                var filtersForParts = FiltersProvider.CollectFramePartAvailableFilters(docH, true);

                var bp3ElemVm = FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(filtersForParts
                    .Select(x => x).ToList());
                var bp3FVm = FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(filtersForParts
                    .Select(x => x).ToList());



                var forFrames = AdvancedConfigTMainWindowShower.ShowForm(CurrentPackage.Component.DisplayName + ". " + Localization.GetString("cAdvancedConfiguration"), docH,
                    cEHelp.GetHelpURL(), Path.Combine(GetActiveConfigurationsLocation(), "CNC Configurations"),
                    bf3ElemVm, bf3FVm, bf3AVm, bp3ElemVm, bp3FVm, ConstructAdvancedExportSettingsVisibility());
                if (forFrames.HasValue && forFrames.Value == true)
                {
                    return Result.Succeeded;
                }
            }
            catch (Exception ex)
            {
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Built on each call from the current SawType, so the tabs shown match the saw type at the
        /// moment the window opens.
        /// </summary>
        public static AdvancedExportSettingsVisibility ConstructAdvancedExportSettingsVisibility()
        {
            // WEINMANN_WUP shows every tab. RandekCDT4 shows only the sheeting and siding tabs.
            // Every other saw type shows none of the listed tabs. For example, with RandekCDT4,
            // MainFrameTabVisible is false and SidingNailingConfigTabVisible is true.
            var allTabs = SawType == CncType.WEINMANN_WUP;
            var sheetingTabs = allTabs || SawType == CncType.RandekCDT4;

            return new AdvancedExportSettingsVisibility
            {
                ElementIdNameConfigTabVisible = allTabs,
                MainFrameTabVisible = allTabs,
                MembraneNailingConfigTabVisible = allTabs,
                InteriorSheatingNailingTabVisible = sheetingTabs,
                ExteriorSheatingNailingTabVisible = sheetingTabs,
                SheetingTrimmingConfigTabVisible = sheetingTabs,
                SheetingTrimmingConfigTabControlCodeVisible = allTabs,
                SheetingTrimmingConfigTabCommandCodeVisible = allTabs,
                SheetingTrimmingCombineLayersVisible = allTabs,
                SheetingTrimmingConfigTabOverlapingRoundHolesCommandCodeVisible = allTabs,
                NailersMarkingConfigTabProviderVisible = allTabs,
                SidingTrimmingConfigTabVisible = sheetingTabs,
                SidingTrimmingConfigTabControlCodeVisible = allTabs,
                SidingTrimmingConfigTabCommandCodeVisible = allTabs,
                SidingNailingConfigTabVisible = sheetingTabs,
                SheetingTrimmingConfigTabBlockedAreaVisible = allTabs,
                SheetingTrimmingTreatRoundEdgeHolesAsInnerVisible = allTabs,
                SheetingTrimmingTreatOverlapingRoundHolesAsInnerVisible = allTabs,
                SheetingTrimmingOverlapingRoundHolesCommandTypeVisible = allTabs,
                SheetingTrimmingRoundHolesCommandTypeVisible = allTabs
            };
        }




        /// <summary>
        /// Loads the stored nailing configuration into a tree view model bound to the active
        /// project document and shows it; only a true dialog result gives Succeeded.
        /// </summary>
        private Result ShowCncNailingConfigurationWindow()
        {
            var root = new CncNailingConfigurationTreeWindowVM(CncNailingConfigurationVM.GetConfig())
            {
                RDOC = new WPF_DOC_HACk { ProjectDocument = uiApp.ActiveUIDocument.Document }
            };

            var res = TMainWindow2CncNailingConfigurationShower.ShowForm(CurrentPackage.Component.DisplayName + ". " + Localization.GetString("cCncNailingConfiguration"), root, uiApp, cEHelp.GetHelpURL());
            if (res.HasValue && res.Value == true)
                return Result.Succeeded;

            return Result.Cancelled;
        }







        /// <summary>
        /// Opens the main export configuration window only when the document has project
        /// information, otherwise shows a message and returns Cancelled. The finally block hides
        /// the progress display whether the window succeeded, was cancelled or threw.
        /// </summary>
        private Result ConfigureExportParametersForFileStructure()
        {
            Result result = Result.Cancelled;
            try
            {
                GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
                if (_doc.ProjectInformation != null)
                {
                    var wpf_doc_hack = new WPF_DOC_HACk();
                    var g = new WpfStylesHack();
                    var cch = new CommonControls.CommonControlsHack();
                    var commandData = new DocumentContainer(uiApp);
                    // GetValueOrDefault turns a null dialog result into false, so closing the
                    // window without a result counts as Cancelled.
                    result = (MainExportConfigurationWindowShower.ShowForm(CurrentPackage.Component.DisplayName + ". " + Localization.GetString("cConfigureExportParameters"), commandData, cEHelp.GetHelpURL()).GetValueOrDefault() ? Result.Succeeded : Result.Cancelled);
                }
                else
                {
                    ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(Localization.GetString("messageProjectInformationIsNotAvailable"));
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                ZenveFen.Revit.Extentions.Utilities.ProgressUtilities.Hide(true);
            }
            return result;
        }


        private Result ExportBeamRCS()
        {
            return Result.Succeeded;
        }

        /// <summary>
        /// Passes StartWithProtection to the licensing manager, which decides whether the tool is
        /// launched.
        /// </summary>
        public void Start()
        {
            ZenveFen.Revit.Extentions.Licencing.LicencingManager.LaunchProtectedTool(StartWithProtection);
        }

        /// <summary>
        /// NoInlining keeps the JIT from inlining this method into its callers. The body forwards
        /// this instance, with an empty argument array, to the licensing execution service together
        /// with the two identifier strings as they stand.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        public void StartWithProtection()
        {
            object[] arguments = new object[0];
            Slps.Engine.Execution.Internal.ExecutionServices.ExecuteMethod(this, "04D8C317CB354C9993F654F77B987676", "1436C3175075E32E4685DD28E8F53497", arguments, (Type[])null, (Type[])null);
        }
        
        /// <summary>
        /// Culture and language are set before InitAppDomain because it takes
        /// Localization.Language; Result is set to Failed before the global-error check so an early
        /// return reports failure.
        /// </summary>
        public void StartProtected()
        {
            CommandName = TransactionName;
            Culture.ResetCurrentCultureToOriginal();
            Localization.Language = AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");
            // After restoring the original culture, numbers are switched to the English decimal
            // format so values are read and written the same way whatever the user's regional
            // settings.
            Culture.SetEnglishDecimalNumberFormat();

            AppDomainUtils.ConfigAppDomain.InitAppDomain(Localization.Language, Resources.ApplicationData_ProductC6, Resources.ApplicationData_SubProductC6, cEHelp.GetHelpURL(), CurrentPackage.Component.DisplayName);
            AppDomainUtils.ConfigAppDomain.SetComponentName(CurrentPackage.Component.DisplayName);

            Result = Result.Failed;

            // Returns before any transaction is opened, so nothing needs to be rolled back on this
            // path.
            if (GlobalErrorHandler.HaveGlobalErrors())
            {
                return;
            }

            // Copies the application's short-curve tolerance into LineUtils before any action runs
            // geometry code.
            InitializeGlobalVariables(uiApp.Application);

            _doc = uiApp.ActiveUIDocument.Document;
            _uidoc = uiApp.ActiveUIDocument;


            _transaction = new Transaction(uiApp.ActiveUIDocument.Document);
            _transaction.Start(TransactionName);

            try
            {
                // The generic argument follows the source of the frames: Element for single beams
                // and CLT panels, WallAndFrames for hosts and most schedules, View for schedule
                // beams and panels, and Truss for truss members.
                switch (action)
                {
                    case "cConfigureConfigurationPaths":
                        ConfigureConfigurationPaths();
                        break;
                    case "cConfigureExportParameters":
                        ConfigureExportParametersForFileStructure();
                        break;
                    case "cAdvancedConfiguration":
                        Result = ShowAdvancedExportConfigWindow(new ZenveFen.ElementExtentions.DocumentContainer( uiApp ));
                        break;

                    case "cExportBeam":
                        Result = ExportFrame<Element>(HostType.Frame, false);
                        break;

                    case "cExportCltPanel":
                        Result = ExportFrame<Element>(HostType.CltPanel, false);
                        break;

                    case "cExportHostCltPanels":
                        Result = ExportFrame<WallAndFrames>(HostType.HostCltPanel, false);
                        break;

                    case "cExportHostSheetingPanels":
                        Result = ExportFrame<WallAndFrames>(HostType.HostSheetingPanel, false);
                        break;

                    case "cExportHostPanelingPanels":
                        Result = ExportFrame<WallAndFrames>(HostType.HostPanelingPanel, false);
                        break;

                    case "cExportWallBeams":
                        Result = ExportFrame<WallAndFrames>(HostType.WallHost, false);
                        break;

                    case "cExportFloorBeams":
                        Result = ExportFrame<WallAndFrames>(HostType.FloorHost, false);
                        break;

                    case "cExportRoofBeams":
                        Result = ExportFrame<WallAndFrames>(HostType.RoofHost, false);
                        break;

                    case "cExportScheduleBeams":
                        Result = ExportFrame<View>(HostType.ScheduleAsWallFrame, false);
                        break;
                    case "cExportSchedulePanels":
                        Result = ExportFrame<View>(HostType.ScheduleAsWallPanel, false);
                        break;
                    case "cExportScheduleWallFrames":
                        Result = ExportFrame<WallAndFrames>(HostType.ScheduleAsWall, false);
                        break;
                    case "cExportScheduleFloorFrames":
                        Result = ExportFrame<WallAndFrames>(HostType.ScheduleAsFloor, false);
                        break;
                    case "cExportScheduleRoofFrames":
                        Result = ExportFrame<WallAndFrames>(HostType.ScheduleAsRoof, false);
                        break;

                    case "cExportTrussBeams":
                        Result = ExportFrame<Truss>(HostType.TrussMember, false);
                        break;


                    // The "All" actions reuse the same host types but pass true for allFrames;
                    // rafters are reached only through this form.
                    case "cExportAllWalls":
                        Result = ExportFrame<WallAndFrames>(HostType.WallHost, true);
                        break;
                    case "cExportAllFloors":
                        Result = ExportFrame<WallAndFrames>(HostType.FloorHost, true);
                        break;
                    case "cExportAllRoofs":
                        Result = ExportFrame<WallAndFrames>(HostType.RoofHost, true);
                        break;
                    case "cExportAllTrusses":
                        Result = ExportFrame<Truss>(HostType.TrussMember, true);
                        break;
                    case "cExportAllRafters":
                        Result = ExportFrame<WallAndFrames>(HostType.Rafter, true);
                        break;

                    case "cEHelp":
                        AppDomainUtils.ConfigAppDomain.ShowHelp();
                        break;


                    case "cWritePositionsForCNCMarkings":
                        {
                            Result = FramingCncMarking.GetCncMarker(_uidoc).WriteCncPositionsForMarking();
                            break;
                        }
                    default:
                        break;
                }

                // Closes the transaction only while it is still in the Started state; Succeeded
                // commits, while Cancelled and Failed both roll back.
                if (_transaction.GetStatus() == TransactionStatus.Started)
                {
                    if (Result == Result.Succeeded)
                    {
                        _transaction.Commit();
                    }
                    else
                    {
                        _transaction.RollBack();
                    }
                }
            }
            catch (Exception ex)
            {
                // Rolls back any open changes, then shows the full exception text; since the catch
                // does not rethrow, the progress display is still hidden afterwards.
                if ( _transaction.GetStatus() == TransactionStatus.Started )
                {
                    _transaction.RollBack();
                }
                System.Windows.Forms.MessageBox.Show(ex.ToString(), AppDomainUtils.ConfigAppDomain.GetComponentName(), System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand);
            }
            ProgressUtilities.Hide(true);
        }

        /// <summary>
        /// Only the short-curve tolerance is copied; it is a static value used by LineUtils from
        /// then on.
        /// </summary>
        private void InitializeGlobalVariables(Autodesk.Revit.ApplicationServices.Application app)
        {
            LineUtils.ShortCurveTolerance = app.ShortCurveTolerance;
        }




        /// <summary>
        /// Resets WPT to Invalid, stops with Cancelled if any stored configuration fails its
        /// project-information check, loads progress messages and the frame host type for hostType,
        /// then picks a route. Examples: WallHost with CNCSaw goes to the host exporter; CltPanel
        /// with CNCSaw is in neither list and goes to the generic exporter; CltPanel with
        /// Hundegger_BVX2_Paneling goes to the per-part exporter.
        /// </summary>
        private Result ExportFrame<T>(HostType hostType, bool allFrames)
        {
            GLOBAL_STATE.WPT = WallPlusType.Invalid;

            var result = Result.Cancelled;

            var docH = new DocumentContainer(uiApp);

            // Runs before the progress messages and GLOBAL_STATE are set up, so a failed check
            // leaves them as they were.
            if (!CheckConfigsForProjectInformation(docH)) return Result.Cancelled;

            ProgressMessagesService.FillProgressStatusMessages(hostType);

            GLOBAL_STATE.InitFrameHostType( hostType );
            // Hundegger_BVX2_Paneling panel exports take the per-part path. The same panel host types also
            // appear in the next condition, so for every other saw they fall through to the host
            // exporter. The order of these checks decides the route.
            if ( SawType == CncType.Hundegger_BVX2_Paneling &&
                 ( hostType == HostType.CltPanel || hostType == HostType.HostCltPanel ||
                   hostType == HostType.HostSheetingPanel || hostType == HostType.HostPanelingPanel ) )
            {
                var cncPartsExporter = new FramePartsCncExporterByConfigInParts<T>(docH, hostType, allFrames);
                result = cncPartsExporter.Export();
            }
            else if (( hostType == HostType.WallHost || hostType == HostType.FloorHost || hostType == HostType.RoofHost ||
                     hostType == HostType.HostCltPanel || hostType == HostType.HostSheetingPanel ||
                     hostType == HostType.HostPanelingPanel || hostType == HostType.ScheduleAsWall ||
                     hostType == HostType.ScheduleAsFloor || hostType == HostType.ScheduleAsRoof ) )
            {
                // The fourth argument is passed as null, and the last flag is true only when
                // SawType is WEINMANN_WUP.
                var cncExporter = new FrameCncExporterByConfigInHost(docH, hostType, allFrames, null, SawType == CncType.WEINMANN_WUP);
                result = cncExporter.Export();
            }
            else
            {
                // The generic route first asks the user to pick a configuration; Cancel skips
                // everything below and result stays Cancelled.
                var selectConfiguration = SelectConfiguration(docH, hostType, allFrames);
                if (selectConfiguration != ViewModelResult.Cancel)
                {
                    // The analyzer configuration is adjusted for the saw by ManageConfigBySaw and
                    // checked again; a failed check returns Cancelled before any provider is
                    // built.
                    var analyzerConfig = new FrameAnalyzerConfiguration(docH, true);
                    analyzerConfig.ExportConfig = ExportConfiguration.ManageConfigBySaw(analyzerConfig.ExportConfig);
                    if (!analyzerConfig.ExportConfig.CheckIfProjectInformationAvailableAndParametersAreSetAndExist())
                    {
                        return Result.Cancelled;
                    }

                    // The data provider is told, from the assembly station settings, whether
                    // several panels are written into one file.
                    var cncFrameDataProvider = CncFrameUtils.CreateFrameDataProvider<T>(docH, hostType, analyzerConfig.ExportConfig.AssemblyStationConfig.ExportAsMultiPanelInOneFile, allFrames);
                    var cncFrameFactoryForExport = CncFrameUtils.CreateFrameFactory<T>(docH,
                        hostType, analyzerConfig);
                    // The analyzer is chosen by SawType and gets the configuration, a rotation
                    // calculator and a bounding-planes provider before the exporter uses it.
                    var hostFrameAnalyzer = CncFrameUtils.CreateHostFrameAnalyzer(SawType, docH,
                        hostType, analyzerConfig);
                    hostFrameAnalyzer.FrameAnalyzerConfig = analyzerConfig;

                    hostFrameAnalyzer.RotationCalculatorProvider = new RotationCalculatorFactory().Construct();
                    hostFrameAnalyzer.HostBoundingPlanesProvider =
                        CncFrameUtils.CreateHostBoundingPlanesProvider(docH, SawType, hostType,
                            analyzerConfig);

                    // Elements are ordered by the parameter infos configured for the General
                    // marking category.
                    IProvider<List<IOrderBy<List<Element>>>> orderByProvider =
                        new OrderByParameterInfosProvider(docH, MarkingUiCategory.General);
                    // The exporter is wired with the data provider, frame factory, analyzer and a
                    // CNC data format chosen from saw type, host type and allFrames; ExportData
                    // gives the command's result.
                    var cncFRameExporter = new FrameCncExporter<T>(docH, analyzerConfig, orderByProvider)
                    {
                        FrameDataProvider = cncFrameDataProvider,
                        FrameFactoryForExport = cncFrameFactoryForExport,
                        HostFrameAnalyzer = hostFrameAnalyzer,
                        CncFormat = CncFormatUtils.CreateMachineCncDataFormat( SawType, hostType, docH, allFrames )
                    };
                    result = cncFRameExporter.ExportData();
                }
            }
            return result;
        }




        #region New code for ExportConfigurations and managemet


        /// <summary>
        /// Reads the stored configurations from the active location. If the repository reports
        /// none, a "Default Configuration" is created, saved if possible (a save failure is
        /// ignored) and added, so there is something to check. Each configuration is bound to the
        /// document, given default project information where empty, and checked; the first failure
        /// returns false, and any exception also gives false.
        /// </summary>
        private bool CheckConfigsForProjectInformation(DocumentContainer docH)
        {
            try
            {
                var exportConfigRep = new ExportConfigRepository(GetActiveConfigurationsLocation());
                var configurations = exportConfigRep.GetConfigBaseInfo(false);

                // When the repository's Configurations is null, no default is added and only the
                // list returned by GetConfigBaseInfo is checked.
                if (exportConfigRep.Configurations != null && exportConfigRep.Configurations.Count() == 0)
                {
                    var configuration = new ExportConfiguration() { IsPredefinedConfig = true, ConfigurationName = "Default Configuration"};
                    try { configuration.Persist("Default Configuration"); } catch { }
                    configurations.Add(configuration);
                }



                foreach (var configBase in configurations)
                {
                    configBase.DocH = docH;
                    ExportConfiguration.AssignDefaultProjectInfoForConfigIfEmpty(configBase);

                    if (!configBase.CheckIfProjectInformationAvailableAndParametersAreSetAndExist())
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
            }
            return false;
        }



        /// <summary>
        /// Shows the configuration selection dialog and returns only its outcome; ExportFrame
        /// treats any outcome except Cancel as the go-ahead to build the export.
        /// </summary>
        private ViewModelResult SelectConfiguration(DocumentContainer docH, HostType hostType, bool allFrames)
        {
            IConfigurationSelectionViewModel<ExportConfiguration> expConfigSelectionVm = new ExportConfigSelectionViewModel(docH, false, false);
            var selectConfigRes = new ConfigSelectionViewShower<ExportConfiguration>().ShowConfigSelection(expConfigSelectionVm,
                Localization.GetString("labelSelectConfiguration"));
            return selectConfigRes;
        }

        #endregion

    }



}
