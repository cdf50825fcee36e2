/*
 * Frames chosen layers of host objects such as walls, floors and roofs. It first loads beam type
 * caches into global settings and stops if no beam type is available. Each host is then run
 * through FramingConfigurationProvider to get per-layer configurations and validation results.
 * Invalid layers go to a PreFrameValidation dialog, and only layers that end up Valid are framed.
 * Each layer is handled inside its own transaction group, where PreProccessFrameHost picks one of
 * several actions: frame, clear and reframe, delete and reframe, or update. A conflict choice
 * carries across layers through a shared by-ref FrameAction. One progress window spans validation
 * and framing, and the check-framings form is refreshed at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using Ac.ProgressBar;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Actions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Validation;
using ZenveFen.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using ZenveFen.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using static ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class MultiHostFramingService
    {
        readonly UIDocument _uiDoc;
        readonly Document _doc;
        public MultiHostFramingService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
        }
        /// <summary>
        /// The hosts come from FramedHostObjectSelectionManager, and the selection is cleared
        /// before framing starts.
        /// </summary>
        public Result FrameLayers(params FrameLayerType[] frameLayerTypes)
        {
            var frameHosts = FramedHostObjectSelectionManager.GetSelectedFrameHostToFrameOrPrompt(_uiDoc);
            SelectionUtils.ClearSelection(_uiDoc);
            return FrameHostObjects(frameHosts, frameLayerTypes);
        }

        public Result FrameHostObjectsTwoLayers(List<FramingHost> selectedWalls, FrameLayerType first, FrameLayerType second)
        {
            return FrameHostObjects(selectedWalls, first, second);
        }

        public Result FrameHostObjects(List<FramingHost> selectedWalls, params FrameLayerType[] frameLayerTypes)
        {
            var result = Result.Succeeded;
            try
            {
                if (selectedWalls.Count > 0)
                {
                    // The beam cache is loaded first so the presence check can use it. With no
                    // beam present the run stops as Failed, and this return, like the Cancelled
                    // one below, skips the form refresh at the end of the method.
                    GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, true);
                    if (!GLOBAL_SETTINGS.IsAnyBeamPresentIfNoPromptToLoad(_doc, false))
                    {
                        return Result.Failed;
                    }
                    
                    // A second cache, built with the last flag false, is stored globally and also
                    // handed to validation.
                    var globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, false);
                    GLOBAL_SETTINGS.GlobalDetailsStatic = globalDetails;
                    selectedWalls = SortUtilities.SortByLevelAndId(selectedWalls);

                    Progress.Show(FramingLocalizationUtils.GetString("messageCreatingFrame"), true);
                    Progress.ShowCancelButton();
                    
                    // Validation runs with the progress window already open and updates its status
                    // line for each host.
                    var layersToFrame = GetValidatedLayersToFrame(selectedWalls, frameLayerTypes, globalDetails);
                    if (FrameLayers(layersToFrame) == Result.Cancelled)
                    {
                        return Result.Cancelled;
                    }
                }
            }
            catch
            {
                result = Result.Failed;
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            // This is reached on success and after caught exceptions, which set the result to
            // Failed.
            RefreshCheckFreamingsForm(_doc);
            return result;
        }

        private List<FrameLayerData> GetValidatedLayersToFrame(List<FramingHost> selectedWalls, FrameLayerType[] frameLayerTypes, BeamTypesCahce globalDetails)
        {
            List<FrameLayerData> frameLayerDatas = new List<FrameLayerData>();

            WallPlusConfigRepository wpConfigRepository = WallPlusConfigRepository.GetConfigurationsRepository();
            // For each host the summary adds one to TotalCount, then either one OK, when every
            // returned layer is valid, or one warning, when any layer is invalid or none came
            // back. Example: a host yielding three layers with one invalid adds 1 to TotalCount
            // and 1 to WarningCount.
            ValidationSummaryInfo validationSummaryInfo = new ValidationSummaryInfo();
            FramingConfigurationProvider framingConfigurationProvider = new FramingConfigurationProvider(_doc, wpConfigRepository, globalDetails);
            foreach (FramingHost framingHost in selectedWalls)
            {
                // The floor and roof checks apply only in the matching global mode. A host
                // rejected there gets a warning box and is left out of the summary counts.
                if (GLOBAL_STATE.IsFloor() && IsFloorUnSuportedByThisTool(framingHost.ParentHost, true))
                {
                    ShowMessage(string.Format(FramingLocalizationUtils.GetString("messageFloorIsUnSupported"), framingHost.ParentHost.GetFamilyAndTypeName(), framingHost.ParentHost.Id.IntegerValue), MessageBoxIcon.Warning);
                    continue;
                }
                if (GLOBAL_STATE.IsRoof() && IsRoofUnSuportedByThisTool(framingHost.ParentHost))
                {
                    ShowMessage(string.Format(FramingLocalizationUtils.GetString("messageRoofIsUnSupported"), framingHost.ParentHost.GetFamilyAndTypeName(), framingHost.ParentHost.Id.IntegerValue), MessageBoxIcon.Warning);
                    continue;
                }
                Progress.SetStatus(FramingLocalizationUtils.GetString("messageCollectingData"));
                var validatedLayers = framingConfigurationProvider.Preprocess(framingHost, wpConfigRepository, frameLayerTypes);
                frameLayerDatas.AddRange(validatedLayers);
                
                validationSummaryInfo.TotalCount++;
                if(validatedLayers.Any())
                {
                    if(validatedLayers.All(x => x.ValidationResult == PreFrameValidationError.Valid))
                    {
                        validationSummaryInfo.OkCount++;
                    }
                    else
                    {
                        validationSummaryInfo.WarningCount++;
                    }
                }
                else
                {
                    validationSummaryInfo.WarningCount++;
                }
            }
            // Walking backwards keeps RemoveAt from shifting entries not yet visited. Additional
            // virtual layers are dropped when the parent host's type does not need them, and an
            // entry whose check throws is kept. The summary counts above were taken before these
            // removals.
            for (int i = frameLayerDatas.Count - 1; i >= 0; i--)
            {
                try
                {
                    if (frameLayerDatas[i].Layer?.IsAdditionalExternalVirtualLayer() == true &&
                        !frameLayerDatas[i].FrameHost.ParentHost.GetHostObjectType().IsAdditionalVirtualExternalLayerNeeded())
                    {
                        frameLayerDatas.RemoveAt(i);
                        continue;
                    }
                    if (frameLayerDatas[i].Layer?.IsAdditionalInternalVirtualLayer() == true &&
                        !frameLayerDatas[i].FrameHost.ParentHost.GetHostObjectType().IsAdditionalVirtualInternalLayerNeeded())
                    {
                        frameLayerDatas.RemoveAt(i);
                        continue;
                    }

                }
                catch
                {
                }
            }
            
            // The validation dialog runs only when some layer is invalid. It may change the list
            // through ref, and cancelling it empties the list so nothing is framed.
            if (frameLayerDatas.Any(x => x.ValidationResult != PreFrameValidationError.Valid))
            {
                PreFrameValidation frameValidation = new PreFrameValidation(framingConfigurationProvider);
                if (frameValidation.Validate(ref frameLayerDatas, validationSummaryInfo, frameLayerTypes) == Result.Cancelled)
                {
                    frameLayerDatas.Clear();
                }
            }

            // Layers still invalid after validation are dropped, so only Valid layers reach
            // framing.
            frameLayerDatas.RemoveAll(x=>x.ValidationResult != PreFrameValidationError.Valid);
            return frameLayerDatas;
        }
        
        private Result FrameLayers(List<FrameLayerData> layersToFrame)
        {
            int processedCount = 0;
            // The action starts at PromtToSelectAction and is passed by ref to every layer.
            // Whatever PreProccessFrameHost stores there for one conflict therefore carries over
            // to later layers. The continue flag is reset once per run.
            FrameAction frameActionForAllConficts = FrameAction.PromtToSelectAction;
            FramingSymbolUtils.ErrorMessageShownDisabledTypeCreationAndContinue = false;
            foreach (var frameLayerData in layersToFrame)
            {
                
                Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageCreatingMultipleFrames"), ++processedCount, layersToFrame.Count, frameLayerData.FrameHost.DirectFrameHost.Id.IntegerValue, frameLayerData.FrameHost.DirectFrameHost.GetMark()));
                FrameValidatedLayer(frameLayerData.FrameHost, frameLayerData.Layer, frameLayerData.LayerFramingConfig, ref frameActionForAllConficts);
                FramingSymbolUtils.ClearCache();
                // && binds before ||, so this fires on a user cancel while the window is shown, or
                // when the type-creation error was shown. If the user chose to continue after that
                // error, the flag is reset and the progress window is reopened; otherwise the run
                // stops as Cancelled.
                if (Progress.IsShown && Progress.WasTerminatedByUser || FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation)
                {
                    if (FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation && FramingSymbolUtils.ErrorMessageShownDisabledTypeCreationAndContinue)
                    {
                        FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = false;
                        if (Progress.IsShown)
                        {
                            Progress.Hide(true);
                        }
                        Progress.Show(FramingLocalizationUtils.GetString("messageCreatingFrame"), true);
                        Progress.ShowCancelButton();
                    }
                    else
                    {
                        return Result.Cancelled;
                    }
                }

                // Runs with more than one layer redraw the view after each layer.
                if (layersToFrame.Count > 1)
                {
                    _uiDoc.RefreshActiveView();
                }
            }

            return Result.Succeeded;
        }

        private void FrameValidatedLayer(FramingHost frameHost, CompoundStructureLayerInfo csl, FrameConfigurationInfo layerFramingConfig, ref FrameAction frameActionForAllConficts)
        {
            // PreProccessFrameHost chooses the action for this layer. It returns the host's
            // existing frames in selectedWall, which the delete and update branches use.
            var frameAction = FrameActionUtils.PreProccessFrameHost(frameHost, csl, out WallAndFrames selectedWall, ref frameActionForAllConficts);
            GlobalTransaction.CommitOnlyTransaction();
            TransactionGroup tg = new TransactionGroup(_doc);
            try
            {
                tg.Start(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + "Inner");
            }
            catch
            {
            }
            GlobalTransaction.CommitTransactionWallPlus();

            bool framingFailed = false;
            try
            {
                // Frame frames the layer directly. ClearAndReFrame first removes the host's entity
                // through TotalFrameUtils.DeleteEntity, and DeleteAndReframe first deletes the
                // first existing frame. Update rebuilds the first existing frame with that frame's
                // own configuration type and profile setting. Any other action changes nothing,
                // and the empty group is still assimilated.
                if (frameAction == FrameAction.Frame)
                {
                    FrameFrameHost(frameHost, csl, layerFramingConfig);
                }
                else if (frameAction == FrameAction.ClearAndReFrame)
                {
                    TotalFrameUtils.DeleteEntity(frameHost);
                    FrameFrameHost(frameHost, csl, layerFramingConfig);
                }
                else if (frameAction == FrameAction.DeleteAndReframe)
                {
                    // Only Frames[0] is used. A null selectedWall or an empty frame list throws
                    // here, which marks the layer failed and rolls its group back.
                    selectedWall.Frames[0].DeleteFrameFrom(selectedWall.FrameHost);
                    FrameFrameHost(frameHost, csl, layerFramingConfig);
                }
                else if (frameAction == FrameAction.Update)
                {
                    var updater = new FramingUpdater(_doc, frameHost, csl, selectedWall.Frames[0].GetConfigurationType(), selectedWall.Frames[0].CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile, selectedWall.Frames[0]);
                    // A true return from UpdateFrame means the update failed.
                    framingFailed = updater.UpdateFrame(selectedWall.Frames[0], true);
                }
            }
            catch
            {
                framingFailed = true;
            }

            GlobalTransaction.CommitTransactionWallPlus();

            try
            {
                // The layer's group is rolled back on cancel, on a framing error or when type creation was refused.
                // Its partial framing is undone even if the user later chooses to continue.
                if (Progress.IsShown && Progress.WasTerminatedByUser || FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation || framingFailed)
                {
                    tg.RollBack();
                }
                else
                {
                    tg.Assimilate();
                }
            }
            catch { }
        }

        private void FrameFrameHost(FramingHost frameHost, CompoundStructureLayerInfo layer, DefaultFrameInfo defaultSettings)
        {
            // A null host is ignored.
            if (frameHost != null)
            {
                WallFramingManager manager = new WallFramingManager(frameHost, layer, defaultSettings, null);
                // Cancellation is checked after the manager is built, so a cancel during that step
                // stops the layer before any framing.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return;
                }
                
                // When ValidateSingleSides returns false, nothing further is framed and no error
                // is raised.
                if (manager.FrameHostProfile.ValidateSingleSides())
                {
                    // Only the PerimetersAndOpenings configuration joins the host's openings
                    // before framing.
                    if (defaultSettings.DefaultCommonFramingSettings.ConfigType == DataClasses.DefaultConfig.Config.ConfigurationType.PerimetersAndOpenings)
                    {
                        JoinedOpeningManager.AutoJoinFrameHostOpenings(frameHost, _uiDoc);
                    }

                    manager.FrameWall();
                }
            }
        }

        /// <summary>
        /// Exceptions are ignored, so a failing form refresh cannot change the framing result.
        /// </summary>
        public static void RefreshCheckFreamingsForm(Document doc)
        {
            try
            {
                CheckWallFramingsForm.RefreshWallframingsForm(doc);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true, meaning unsupported, for any host that is not a CeilingAndFloor, and false
        /// for CeilingAndFloor hosts that are not a Floor. A Floor is unsupported when
        /// GetTopOrBottomFaces(true) yields more than one face. When
        /// Is_BottomFaceAllowedInVectorCalculations is set, GetTopOrBottomFaces(false) must also
        /// yield more than one. Example: two faces for true and one for false, with the setting on,
        /// gives false, so the floor is framed.
        /// </summary>
        private bool IsFloorUnSuportedByThisTool(HostObject frameHost, bool allowSloped)
        {
            if (frameHost is CeilingAndFloor)
            {
                if (frameHost is Floor)
                {
                    bool result = frameHost.GetTopOrBottomFaces(true).Size > 1;
                    if (result && HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations)
                    {
                        result = frameHost.GetTopOrBottomFaces(false).Size > 1;
                    }
                    return result;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same face test as floors, but any host that is not a RoofBase counts as
        /// supported and returns false.
        /// </summary>
        bool IsRoofUnSuportedByThisTool(HostObject frameHost)
        {
            if (frameHost is RoofBase)
            {
                RoofBase roof = frameHost as RoofBase;
                
                bool result = roof.GetTopOrBottomFaces(true).Size > 1;

                if (result && HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations)
                {
                    result = roof.GetTopOrBottomFaces(false).Size > 1;
                }
                return result;
            }
            return false;
        }
    }
}
