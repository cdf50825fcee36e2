/*
 * Runs every framing command. Start passes StartProtected to LicencingManager.LaunchProtectedTool.
 * StartProtected sets culture and language, checks the licence, and fills the static state the
 * services read (GLOBAL_STATE, GLOBAL_SETTINGS, GlobalTransaction). It also copies library
 * configurations and opens the command's transaction group and transaction. Run then dispatches on
 * action to a single service call whose Result decides whether the group is kept. The finally
 * block rolls back whatever is still open and calls CommandEndedActions on every path, including a
 * refused licence.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Gui.Forms;
using Ac.Mui;
using Ac.Mui.Utils;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.Extentions.Licencing;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Actions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.FrameHost;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services.Parameters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.Transfer;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.JoinedOpenings.Modify;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.Modify;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Cut;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Select;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Calculation;
using ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities.AppDomainUtils;
using NewLicensing = ZenveFen.Revit.Extentions.Nlm.Nl;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.StartUp
{
    /// <summary>
    /// Entry object for every framing command: the caller fills uiApp, elements and action before
    /// calling Start, and reads Result and message afterwards. The command runs as the framing
    /// tool that was started last (FramingStartup.Current).
    /// </summary>
    public class FramingCore
    {
        /// <summary>
        /// Stays Cancelled when a licence check refuses (the refusal has been shown to the user).
        /// </summary>
        public Result Result = Result.Cancelled;
        public string message;

        /// <summary>
        /// Must be set before Start: it supplies the active document, and several cases in Run pass
        /// it to their services.
        /// </summary>
        public UIApplication uiApp;

        public ElementSet elements;

        /// <summary>
        /// Chooses the job in StartProtected: the name of the command class. An unknown value does
        /// nothing.
        /// </summary>
        public string action;

        /// <summary>
        /// StartProtected is not called directly; it runs through LaunchProtectedTool.
        /// </summary>
        public void Start()
        {
            LicencingManager.LaunchProtectedTool(StartProtected);
        }

        /// <summary>
        /// Checks the tool's licence, sets the framing state up for the document, runs the job in
        /// one transaction group (kept when the job succeeds, rolled back otherwise) and clears the
        /// state again. Every exception is reported to the user here and is not rethrown.
        /// </summary>
        public void StartProtected()
        {
            // Read once, so the licence check, library setup, host type and transaction name all
            // use the same tool for the whole command.
            FramingStartup tool = FramingStartup.Current;
            // Both stay null until InitAndStartTransaction fills them through ref, so finally has
            // to null-check them: an exception or early return before then leaves them null.
            TransactionGroup transGroup = null;
            Transaction tr = null;
            try
            {
                // The reset comes first so it can't undo the language and the English decimal
                // format set right after it.
                Culture.ResetCurrentCultureToOriginal();
                Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
                Culture.SetEnglishDecimalNumberFormat();

                // Stops with nothing else initialised when the licence is not valid.
                if (!NewLicensing.CheckLicence(FramingStartup.Package, FramingStartup.InstalledPackage,
                        tool.Component, tool.Component.Definition.Id))
                    return;

                // Reached only after a passing check. The early return above still runs finally,
                // while both transaction objects are null, so only CommandEndedActions has any
                // effect there.
                NewLicensing.ResetTimer(FramingStartup.Package);

                // The command needs an open active document; every later step uses this one.
                UIDocument uiDoc = uiApp.ActiveUIDocument;
                GLOBAL_STATE.FRAME_HOST_TYPE = tool.FrameHostType;
                // The framing tools frame timber; left at WoodAndSteel, no tool kind holds and the
                // jobs look for steel framing types.
                GLOBAL_STATE.WPT = WallPlusType.Wood;
                // The copy jobs rebuild the assemblies that they take apart through it; the command's end clears it.
                GLOBAL_STATE.CreateAssemblyCalback = new FrameAssemblyCreator(uiApp).CreateAssemblyMock;
                // Returns the library path that the framing, sheathing, paneling and hip-valley
                // copies use, and that Run passes to the mark-sorting cases.
                string libraryPath = FramingStartupUtils.InitalizeAppDomain(uiDoc.Document, Properties.Resources.ApplicationData_SubProductC6,
                    ConfigAppDomain.GetHelpAdress(tool.Component), tool.Component, tool.InstalledComponent);
                // The library's configurations go to the user's folders of them that have none yet.
                string installedLibrary = LibraryUtilities.GetInstalledLibraryLocation(tool.InstalledComponent.LibraryLocation);
                CopyFilesFromLibraryService.CopyFramingConfigurationFiles(libraryPath);
                CopyFilesFromLibraryService.CopySheathingConfigurationFiles(libraryPath);
                CopyFilesFromLibraryService.CopyPanelingConfigurationFiles(libraryPath);
                CopyFilesFromLibraryService.CopyHipValleyConfigurationFiles(libraryPath);
                // Unlike the copies above, the mark configurations come from the metric location
                // derived from the installed library, not from libraryPath.
                CopyFilesFromLibraryService.CopyHipValleyMarkConfigurationFiles(LibraryUtilities.GetLibraryLocation(DisplayUnit.METRIC, installedLibrary, false));
                CopyFilesFromLibraryService.CopyWorkshopConfigurations(installedLibrary);
                FramingStartupUtils.SetOptimizationFlags();
                // Set before the transaction opens and before ToolSettings writes its values, so
                // both work against this document.
                GLOBAL_SETTINGS.SetStaticDocument(uiDoc.Document);

                // The action name also serves as the localization key; the resulting caption names
                // the transaction and is passed to many jobs in Run.
                string caption = Localization.GetString(action);
                // Creates and starts the group and the transaction through the ref parameters;
                // from here on finally has something to roll back on failure.
                FramingStartupUtils.InitAndStartTransaction(uiDoc, ref transGroup, ref tr, caption, action, tool.Component.DisplayName);
                // Made global so services, and CommitOnlyTransaction in Run, can reach the open
                // transaction without it being passed to them.
                GlobalTransaction.Transaction = tr;
                // The saved tool settings go into static fields only after the transaction is
                // open, in case applying them changes the document.
                DataClasses.DefaultConfig.ViewModel.ToolSettings.GetConfig().SetSettingsToStaticFields(uiDoc.Document);

                // The job's result passes through CheckIfResultCanceled before it is stored; only
                // Succeeded keeps the changes.
                Result = MultiHostMiscServices.CheckIfResultCanceled(Run(uiDoc, caption, libraryPath, tr));

                if (Result == Result.Succeeded)
                {
                    // A job may already have committed the transaction (the assembly cases do), so
                    // commit is called only if it is still open; Assimilate then merges the group
                    // into one undo step.
                    if (tr.HasStarted()) tr.Commit();
                    transGroup.Assimilate();
                }
            }
            catch (Exception ex)
            {
                // Any exception marks the command as failed and is shown to the user instead of
                // reaching the caller.
                Result = Result.Failed;
                ExceptionHandler.Show(ex);
            }
            finally
            {
                // After a success both are already closed, so these roll back only after a
                // failure, a cancel or an exception; the transaction is closed before its group.
                if (tr != null && tr.HasStarted()) tr.RollBack();
                if (transGroup != null && transGroup.HasStarted()) transGroup.RollBack();
                // Clears the command's state on every path, including a refused licence and an
                // exception.
                FramingStartupUtils.CommandEndedActions();
            }
        }

        /// <summary>
        /// Dispatches on action to one job; each case returns that job's Result unchanged, and the
        /// caption is passed on where a job shows its own prompts or names its own steps.
        /// </summary>
        private Result Run(UIDocument uiDoc, string caption, string libraryPath, Transaction tr)
        {
            // Taken once for the cases that need only the document.
            Document doc = uiDoc.Document;
            switch (action)
            {
                // Frame
                case "cFrameLayers": return new MultiHostFramingService(uiDoc).FrameLayers(FrameLayerType.Frame);
                case "cFrameIdentical": return SimilarHostFramer.PromptToFrameIdentical(uiDoc, caption);
                // Passes the updater's UpdateFrame as a callback, which the prompt applies to each
                // matching host.
                case "cUpdateIdenticalHosts": return SimilarHostUpdater.PrompToUpdateIdenticalHosts(uiDoc, new MultiHostFrameUpdater(uiDoc).UpdateFrame, caption);
                case "cUpdateIdenticalByLink": return SimmilarHostUpdaterByWallLink.PromptToUpdateIdenticalByLink(uiDoc, caption);
                // Passes the deleter's DeleteFrame as a callback, the same one cDeleteGroupFrames
                // uses.
                case "cDeleteIdenticalFrames": return SimilarHostDelter.PromptToDeleteIdenticalFrames(uiDoc, new MultiHostFrameDeleter(doc).DeleteFrame, caption);
                case "cFindWithSameProfile": return FrameHostSameProfileFinder.FindWithSameProfile(uiDoc);
                case "cAddCopiedElement": return AddCopiedElementService.PromtToAddCopiedElement(uiDoc);
                case "cChangeFramingParameters": return MultiHostMiscServices.PromptToChangeFramingParameters(uiDoc);
                case "cChangeWallJoin": return MultiHostMiscServices.PromptToChangeWallJoin(uiDoc);
                case "cModifyAdditionalElement":
                    return MultiHostMiscServices.PromptToAdditionalElement(uiDoc, new MultiHostMiscServices.ModifyAdditionalCaptions
                    {
                        ModifyAdditionalStud = Localization.GetString("cModifyAdditionalStud"),
                        ModifyAdditionalSupportStud = Localization.GetString("cModifyAdditionalSupportStud"),
                        ModifyAdditionalHorizontal = Localization.GetString("cModifyAdditionalHorizontal")
                    });
                case "cSaveConfigFromFrame": return MultiHostMiscServices.SaveConfigFromFrame(uiDoc);
                case "cCalculateMass": return FrameElementMassCalculatorService.PromptToCalculalateMassForFrameElements(uiDoc, caption);
                // Copy
                case "cCopyFrame": return new FrameCopier().PromptToCopyFrame(uiDoc);
                // The copy options are the defaults for the active document; no options dialog is
                // shown here.
                case "cCopyToSimilar": return CopyFramesToSimilar.PromptToCopyToSimilar(uiDoc, caption, CopyFrameOptions.GetDefaultOptions(uiDoc));
                case "cCopyGroup": return new GroupCopier(uiDoc).PromptToCopyGroup(caption);
                case "cCopySingleGroupItem": return new GroupCopier(uiDoc).PromptToCopySingleGroupItem(caption);
                // GroupDeleter receives the same DeleteFrame callback as cDeleteIdenticalFrames.
                case "cDeleteGroupFrames": return new GroupDeleter(uiDoc, new MultiHostFrameDeleter(doc).DeleteFrame).PromptToCopyGroup(caption);
                case "cSelectHostsInGroup": return new HostInGroupSelector(uiDoc).PromptToSelectHostObejectsInGroup();
                // Assemblies
                // These two make the assembly in transaction groups of their own, which can't start
                // while the command's transaction is open: it is committed first, as CreateAssemblyMock does.
                case "cCreateAssembly": GlobalTransaction.CommitOnlyTransaction(); return new FrameAssemblyCreator(uiApp).CreateAssembly();
                // Passes CreateAssemblyMock, the callback also stored in GLOBAL_STATE, to build
                // the assembly for each similar host; the open transaction is not committed first
                // here.
                case "cCreateAssemblyForSimilar": return AssemblyCreatorForSimmilar.PromptToCreateAssemblyForSimilar(uiDoc, new FrameAssemblyCreator(uiApp).CreateAssemblyMock);
                case "cDisassembleAssemblyForSimilar": return AssemblyCreatorForSimmilar.PromptToDisassembleAssemblyForSimilar(uiDoc);
                case "cUpdateAssembly": return new AssemblyUpdater(uiApp, FrameAssemblyType.Frame).UpdateAssembly();
                case "cCreateFrameHostAssemblies": return new FrameHostAssemblyCreator(uiDoc).CreateFrameHostAssemblies();
                case "cCreatePartAssembly": GlobalTransaction.CommitOnlyTransaction(); return new PartAssmeblyCreator(uiApp).CreatePartAssembly();
                case "cDisassembleAnyAssembly": return new AssemblyDissassembler(uiDoc).PrompToDisassembleAnyAssembly();
                // The only job given the command's transaction directly.
                case "cFrameAssemblies": return new AssemblyFramer(uiDoc, tr).FrameAssemlies();
                case "cCalculateAssemblyDimensionParameters": return new CaculateAssemblyDimensionParametersService(uiDoc).PromptToCalculateAssemblyDimensionParameters(caption);
                case "cCreateMakeshiftAssembly": return DetailViewMakeshiftAssemblyCreator.PromptToCreateMakeshiftAssembly(uiDoc);
                case "cDeleteMakeshiftAssembly": return DetailViewMakeshiftAssemblyDeleter.PromptToDeleteMakeshiftAssembly(uiDoc);
                // Uses the document's default assembly view config; no config is chosen by the
                // user here.
                case "cUpdateMakeshiftAssembly": return DetailViewMakeshiftAssemblyUpdater.PromptToUpdateMakeshiftAssembly(uiDoc, AssemblyViewConfigRepository.GetDefaultConfig(doc));
                // Openings
                case "cModifyJoinedOpening": return new JoinedOpeningModifyer(uiDoc, false).PromptToModifyJoinedOpening();
                case "cModifySubOpeningOfJoinedOpening": return new JoinedOpeningSubOpeningModifyer(uiDoc).PromptToModifySubOpeningOfJoinedOpening();
                case "cReverseOpeningDeleteType": return new ReverseOpeningFrameEndIntersectionService(uiDoc).PromptToReverseDeleteType();
                // The caption goes to both the constructor and the prompt call.
                case "cAddVerticalBlock": return new AdditionalVerticalBlockServices(caption).ProptToAdd(uiDoc, caption);
                case "cAddExternalAsAdditional": return new AddExternalElemetsAsHorAdditionalService(uiDoc).PromtToAddExternalAsAdditional(false);
                case "cDeleteExternalAdditional": return new DeleteExternalHorizontalAdditionalService(uiDoc).PromtToDelete();
                // Bracing
                case "cBracingBetweenTwo": return new BracingBetweenTwoCreator(uiDoc).PromptToCreateBracingBetweenTwo();
                case "cBracingBetweenFour": return new BracingBetweenFourCreator(uiDoc).PromptToCreate();
                // Corner braces are always added toward the external side.
                case "cAddCornerBrace": return MultiHostBracingService.PromptToAddCornerBrace(uiDoc, BraceAddPossiton.ToExternalSide);
                case "cModifyBrace": return MultiHostBracingService.PromptToModifyBrace(uiDoc, caption);
                case "cDeleteBrace": return MultiHostBracingService.PromptToDeleteBrace(uiDoc);
                // Material class types are initialised from the document, with true passed, before
                // the modify prompt opens.
                case "cModifyBraceGroup": return BraceGroupModifyer.PromtToModifyBraceGroup(uiDoc, DefaultSettingsUtilities.InitMaterialClassTypes(doc, true), caption);
                case "cDeleteBraceGroup": return BraceGroupModifyer.PromptToDelete(uiDoc);
                case "cCutBeamEnds": return new CutWithBeamEnds(uiDoc).CutBeamEnds();
                // Align
                case "cAllignStudsBySelectedStud": return MultiHostAllignService.AllignStudsBySelectedStud(uiDoc);
                case "cAllignStudsByExternalStud": return MultiHostAllignService.AllignStudsByExternalStud(uiDoc);
                case "cAllignStudsByExternalFaceAndStudFace": return MultiHostAllignService.AllignStudsByExternalFaceAndStudFace(uiDoc);
                case "cAllignStudsByTwoFaces": return MultiHostAllignService.AllignStudsByTwoFaces(uiDoc);
                case "cAllignStudsByTwoExternalStuds": return MultiHostAllignService.AllignStudsByTwoExternalStuds(uiDoc);
                case "cAllignVerticalSiding": return MultiHostAllignService.AllignVerticalSiding(uiDoc);
                // The only align job called with an extra flag, set to true.
                case "cAllignCripples": return MultiHostAllignService.AllignCripples(uiDoc, true);
                case "cAlignNoggingsWithFace": return MultiHostAllignService.AlignNoggingsWithFace(uiDoc);
                case "cAlignNoggingsFaceWithFace": return MultiHostAllignService.AlignNoggingsFaceWithFace(uiDoc);
                // Split
                case "cSplitTopBottomPlate": return TopBottomPlateSplitManager.PromptToSplitTopBottomPlate(uiDoc);
                case "cDeleteTopBottomPlateSplits": return TopBottomPlateSplitManager.PromtToDeleteSplits(uiDoc);
                case "cAutoSplitTopBottomPlates": return AutoPlateSplitter.AutoSplitTopBottomPlates(uiDoc);
                case "cAutoSplitAllFramesTopBottomPlates": return AutoPlateSplitter.AutoSplitAllFramesTopBottomPlates(uiDoc);
                // FrameHostStructureChanged is passed in as the callback after a nogging split.
                case "cSplitNogging": return NoggingSplitManager.PromptToSplitNogging(uiDoc, FrameActionUtils.FrameHostStructureChanged);
                case "cDeleteNoggingSplits": return NoggingSplitManager.PromtToDeleteSplits(uiDoc);
                case "cSplitStud": return new StudSplitUiService(uiDoc, caption).PromptToSplitStud();
                case "cDeleteStudSplit": return new StudSplitUiService(uiDoc, caption).PromptToDeleteStudSplit();
                case "cModifyPartSplit": return new ModifyPartSplit(uiDoc).PromptToModifyPartSplit();
                // Parts
                case "cApplySheathing": return new SheathingManager(doc).ApplySheathing(uiDoc, caption);
                case "cResetParts": return new SheathingManager(doc).ResetParts(uiDoc);
                case "cSelectPartsByLayer": return new PartSelectionManager(uiDoc).SelectPartsByLayer();
                case "cSelectPartsByLayerInLevel": return new PartSelectionManager(uiDoc).SelectPartsByLayerInLevel();
                case "cSelectPartsByLayerInProject": return new PartSelectionManager(uiDoc).SelectPartsByLayerInProject();
                case "cDrawNailingLines": return CncNailingCalculator.PromptToDrawNailingLines(uiDoc);
                // Marks
                case "cSortMarkFramingAndPart":
                    // Sorts by id across all valid frame host types, using the library path copied
                    // earlier, with the false flag.
                    return FramingSortMarkUtils.SortMarkFramingAndPart(doc, libraryPath, FramingSortMarkUtils.FrameSortType.ById, false, caption, ValidFrameHostTypes.GetValidFrameHostTypes());
                // Reads the numbering setup from libraryPath.
                case "cMarkAllFramesByNumberingSetup": return new SortMarkAllFramesByNumberingSetup(doc, libraryPath).SortMark(caption);
                // Settings
                case "cFramingConfiguration": return MultiHostMiscServices.OpenFramingConfigurationWindow(doc);
                case "cWorkshopDrawingConfig": return MultiHostMiscServices.ShowWorkshopDrawingConfig(doc, caption);
                case "cPartConfiguration": return PartConfigurationVM.ShowPartConfigurationWindow(uiApp);
                case "cSheathingConfiguration": return SheathingConfigurationVM.ShowPartConfigurationWindow(uiApp);
                case "cTemplateFilesPathConfiguration": return TemplateProjectLocationService.TempalteFilesPathConfiguration(uiApp, caption);
                case "cLoadAnnotationSymbols": return TemplateProjectLocationService.LoadAnnotationSymbols(doc, caption);
                case "cTransferWallTypes": return new TransferWallTypes(doc, caption).PromptToTransfer();
                case "cModifyStructuralFramingTypes": return ModifyStructuralFramingsForm.ModifyStructuralFramingTypes(uiApp);
                case "cModifyStructuralConnectionTypes": return ModifyStructuralConnectionsForm.ModifyStructuralConnectionTypes(uiApp);
                // An unknown action returns Succeeded with no work done.
                default: return Result.Succeeded;
            }
        }
    }
}
