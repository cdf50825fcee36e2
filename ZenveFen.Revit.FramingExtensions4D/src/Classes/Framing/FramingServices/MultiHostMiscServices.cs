/*
 * Static entry points for Revit commands that open the global framing configuration window or edit
 * the framing of an element picked in the model. Each selection-based command reloads
 * GLOBAL_SETTINGS.GlobalBeamsCache, resolves the picked element to a host and its frames, and
 * clears the selection. If the first frame has no main layer, it restructures the host and returns
 * Cancelled. Otherwise it shows MainWindow for the first frame, and on OK it persists the settings
 * on the host and re-frames through a FramingUpdater. Wall-join edits can take a shorter path that
 * rebuilds only T-joins or side segments, then noggings and coping. Most methods swallow
 * exceptions, and several failure paths report Succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Common.UI;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Actions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.ElementUtils;
using ZenveFen.Repository.Common;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Сервисы
    /// </summary>
    public static class MultiHostMiscServices
    {
        /// <summary>
        /// Fills GLOBAL_SETTINGS.GlobalBeamsCache, builds a second details cache and checks that
        /// beams exist before opening the window. Dynamic assembly settings are applied after
        /// either outcome.
        /// </summary>
        public static Result OpenFramingConfigurationWindow(Document doc)
        {
            //sets GLOBAL_SETTINGS.GlobalBeamsCache to all types used
            GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(doc, true);

            Result result;
            // Built with the extra false argument. The check below takes this cache by ref and may
            // replace it before it reaches the window.
            BeamTypesCahce globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(doc, true, false);
            // When the check returns false, the window is never opened and the command reports
            // Failed.
            if (!GLOBAL_SETTINGS.IsAnyBeamPresentIfNoPromptToLoadAlsoInitDetails(doc, ref globalDetails))
            {
                result = Result.Failed;
            }
            else
            {
                result = OpenFramingConfigurationWindow(GLOBAL_SETTINGS.GlobalBeamsCache, globalDetails, doc);
            }
            // Runs after both branches, including the Failed one, so dynamic assembly settings are
            // still applied to the document.
            if (GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS != null)
            {
                GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS.ApplyDynamicSettings(doc);
            }
            return result;
        }
        /// <summary>
        /// Opens the default-parameters window modally. It returns Succeeded whether the user
        /// confirms or closes the dialog.
        /// </summary>
        private static Result OpenFramingConfigurationWindow(BeamTypesCahce beamCache, BeamTypesCahce globalDetails, Document doc)
        {
            var repo = WallPlusConfigRepository.GetConfigurationsRepository();
            // With an empty configuration repository, only a warning naming
            // GLOBAL_PARAMETERS.CONF_PREFIX is shown. The result is Succeeded, not Failed.
            if (!repo.Configurations.Any())
            {
                Extentions.Utilities.MessageBoxUtilities.ShowMessage(String.Format(Ac.Mui.Localization.GetString("msgNoFramingConfigurations"), GLOBAL_PARAMETERS.CONF_PREFIX), MessageBoxIcon.Warning);
                return Result.Succeeded;
            }

            // Reassigns the shared cache. When called from the public overload, this is the same
            // object already stored there.
            GLOBAL_SETTINGS.GlobalBeamsCache = beamCache;
            MainWindow wnd = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
            var validation = new FrameCongihurationMissingTypesValidator(wnd, doc);
            wnd.Init(doc, beamCache, globalDetails, false, null, null);

            wnd.SetTitle(Ac.Mui.Localization.GetString("globalCaptionDefaultFramingParameters"));
            wnd.Width = 1020;
            wnd.Height = 750;
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(wnd, "FramingConfigurationWindowSettings.xml");
            // Blocks until the dialog closes. Nothing here reads DialogResult.
            wnd.ShowDialog();
            wnd = null;
            beamCache = null;
            globalDetails = null;
            repo = null;
            validation = null;
            return Result.Succeeded;
        }

        /// <summary>
        /// Starts from Succeeded, which is also what comes back when nothing usable is selected or
        /// any step throws.
        /// </summary>
        public static Result PromptToChangeFramingParameters(UIDocument uiDoc)
        {
            Result result = Result.Succeeded;
            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, true);
                BeamTypesCahce globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, true, false);
                // Resolves the picked stud to its host and frames. Only Frames[0] is edited
                // further on.
                WallAndFrames totalWallFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, true);
                SelectionUtils.ClearSelection(uiDoc); //this operation if failed raises exception and may roll back later changes
                if (totalWallFrame?.Frames != null && totalWallFrame.Frames.Count > 0)
                {
                    //если нет ни одного фрейма обновить хост. надо обновить так как возможно на его основе на базе сменить подгружаемый фрейминг
                    if (totalWallFrame.Frames[0].LayerInfo.MainLayer == null)
                    {
                        // Returns Cancelled right after the host update, so no dialog is shown in
                        // this run.
                        FrameActionUtils.FrameHostStructureChanged(totalWallFrame.FrameHost);
                        return Result.Cancelled;
                    }

                    // Passes the freshly loaded global cache together with the details cache built
                    // just above.
                    return PromptToChangeFramingParameters(totalWallFrame.FrameHost, totalWallFrame.Frames[0], GLOBAL_SETTINGS.GlobalBeamsCache, globalDetails);
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Result.Cancelled comes back when the pre-update was stopped or failed, when the dialog is
        /// dismissed, and when the final re-framing was stopped or failed. Result.Succeeded comes
        /// back only when the inputs are incomplete or the final UpdateFrame reports false (success).
        /// </summary>
        private static Result PromptToChangeFramingParameters(FramingHost frameHost, TotalFrame totalWallFrame, BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
        {
            if (frameHost != null && frameHost.DirectFrameHost != null && totalWallFrame != null && totalWallFrame.CommonWallFrameInfo != null)
            {
                // One updater serves both the optional pre-update and the final re-framing. Its
                // MainLayer is also used when persisting.
                FramingUpdater framingUpdater = new FramingUpdater(frameHost, totalWallFrame);
                bool success = false;
                // With UpdateBeforeModify set, the frame is re-framed in its own transaction
                // first. UpdateFrame returns true when it was stopped or failed: then the method
                // returns Cancelled without showing the dialog. On success the dialog opens.
                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.UpdateBeforeModify)
                {
                    try
                    {
                        GlobalTransaction.StartTransaction();
                        // If UpdateFrame throws, the commit is skipped and the exception is
                        // swallowed. success stays false, so the dialog still opens.
                        success = framingUpdater.UpdateFrame(totalWallFrame, true);
                        GlobalTransaction.CommitTransactionWallPlus();
                        UIDocument uiDoc = new UIDocument(frameHost.Document);
                        // Refreshes the view so the re-framed state is visible before the dialog
                        // is shown.
                        uiDoc.RefreshActiveView();
                    }
                    catch { }
                    if (success) { return Result.Cancelled; }
                }
                MainWindow wnd = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
                wnd.Init(totalWallFrame, frameHost.Document, 1, beamCache, globalDetails);

                wnd.SetTitle("", frameHost.Document, totalWallFrame);
                wnd.configGrid.Visibility = Visibility.Collapsed;
                wnd.configBorder.Visibility = Visibility.Collapsed;
                wnd.Width = 1160;
                wnd.Height = 750;
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(wnd, "EditFramingConfigurationWindowSettings.xml");
                wnd.ShowDialog();
                // A null or false DialogResult falls through to Cancelled.
                if (wnd.DialogResult != null)
                {
                    if (wnd.DialogResult.Value)
                    {
                        // The edited settings are written to the host before UpdateFrame rebuilds
                        // the frame.
                        totalWallFrame.PersistOn(frameHost, framingUpdater.MainLayer);
                        success = framingUpdater.UpdateFrame(totalWallFrame, true);
                        if (!success)
                        {
                            return Result.Succeeded;
                        }
                    }
                }
                return Result.Cancelled;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Same flow as PromptToChangeFramingParameters, but it also requires the picked element to
        /// resolve to a stud in a wall join.
        /// </summary>
        public static Result PromptToChangeWallJoin(UIDocument uiDoc)
        {
            Result result = Result.Succeeded;
            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, true);
                WallAndFrames selectedFrame;
                FamilyInstance selectedStud = StudSelectionManager.GetSingleStudInWallJoinAndFrame(uiDoc.Document,uiDoc, out selectedFrame);
                SelectionUtils.ClearSelection(uiDoc); //this operation if failed raises exception and may roll back later changes

                // Every reference used below must be present; otherwise the initial Succeeded is
                // returned.
                if (selectedStud != null && selectedFrame != null && selectedFrame.FrameHost != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0)
                {
                    //если нет ни одного фрейма обновить хост. надо обновить так как возможно на его основе на базе сменить подгружаемый фрейминг
                    if (selectedFrame.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(selectedFrame.FrameHost);
                        return Result.Cancelled;
                    }

                    return PromptToChangeWallJoin(uiDoc.Document, selectedFrame, selectedStud, GLOBAL_SETTINGS.GlobalBeamsCache);
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Shared static flag that picks the short rebuild path. It is overwritten from
        /// GLOBAL_SETTINGS.UseShortUpdateWerePossible on each call of the overload below.
        /// </summary>
        public static bool ShortWallEndUpdate = true;
        /// <summary>
        /// Looks up the picked stud first as a T-join, then as an end segment of Frames[0]. If
        /// neither matches, or the guard fails, it returns Succeeded. The finally block hides any
        /// progress bar shown along the way.
        /// </summary>
        public static Result PromptToChangeWallJoin(Document doc, WallAndFrames selectedFrame, Element selectedStud, BeamTypesCahce beamCache)
        {
            try
            {
                if (selectedFrame != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0 && selectedFrame.Frames[0].CommonWallFrameInfo != null)
                {
                    // The stud's UniqueId is the key for both lookups below.
                    string studID = selectedStud.UniqueId;
                    TJoinInfo selectTJoin = selectedFrame.Frames[0].FindTJoinByStud(studID);
                    ShortWallEndUpdate = GLOBAL_SETTINGS.UseShortUpdateWerePossible;
                    // A T-join match takes precedence, so end segments are checked only when no
                    // T-join owns the stud.
                    if (selectTJoin != null)
                    {
                        #region T_JOIN
                        MainWindow wnd = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
                        wnd.Init(selectTJoin, selectedFrame.Frames[0], doc, 3, beamCache);
                        wnd.SetTitle(FramingLocalizationUtils.GetString("cChageWallJoinTParametersDEBUG"), doc, selectedFrame.Frames[0]);
                        wnd.configGrid.Visibility = Visibility.Collapsed;
                        wnd.configBorder.Visibility = Visibility.Collapsed;
                        wnd.Width = 1250;
                        wnd.Height = 900;
                        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(wnd, "ModifyTJoinWindowSettings.xml");
                        wnd.ShowDialog();
                        if (wnd.DialogResult != null)
                        {
                            if (wnd.DialogResult.Value)
                            {
                                // In this branch, the updater is created only after the user
                                // confirms the dialog.
                                FramingUpdater framingUpdater = FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, selectedFrame.Frames[0]);
                                selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost, framingUpdater.MainLayer);
                                // The short path rebuilds only T-joins and their marks, then
                                // noggings, coping and persistence through ShortUpdate. It returns
                                // Succeeded without checking whether the user stopped the
                                // progress.
                                if (ShortWallEndUpdate)
                                {
                                    FramingUpdater.StartProgress(true);
                                    framingUpdater.PrepareSplitInfo(null);
                                    // Real opening boxes are computed first, with protection
                                    // bounds set. The opening heights are then derived from them
                                    // and passed to UpdateT.
                                    var reBoxes = FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds(framingUpdater._frameManager);
                                    var heights = FrameBoxes.GetOpeningBoxes(framingUpdater._frameManager, reBoxes);
                                    framingUpdater.UpdateT(heights);
                                    framingUpdater.GetFrameMarker().SetTJoinsMarks(framingUpdater._frame);
                                    ShortUpdate(doc, framingUpdater);
                                    return Result.Succeeded;
                                }
                                else
                                {
                                    // UpdateFrame returns false on success, which maps to
                                    // Succeeded. A true result falls through to Cancelled.
                                    var success = framingUpdater.UpdateFrame(selectedFrame.Frames[0],true);
                                    if (!success)
                                    {
                                        return Result.Succeeded;
                                    }
                                }
                            }
                        }
                        return Result.Cancelled;
                        #endregion
                    }
                    var seg = selectedFrame.Frames[0].FindEndSegmentByStud(studID, out int index);
                    if (seg != null)
                    {
                        #region ENDS
                        // Unlike the T-join branch, the updater is created before the dialog is
                        // shown.
                        FramingUpdater framingUpdater = FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, selectedFrame.Frames[0]);                        
                        MainWindow wnd = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
                        wnd.Init(seg, selectedFrame.Frames[0], doc, 4, beamCache);
                        wnd.Width = 1250;
                        wnd.Height = 900;
                        wnd.configGrid.Visibility = Visibility.Collapsed;
                        wnd.configBorder.Visibility = Visibility.Collapsed;
                        wnd.SetTitle(FramingLocalizationUtils.GetString("cChageWallJoinTParametersDEBUG"), doc, selectedFrame.Frames[0]);
                        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(wnd, "ModifyJoinWindowSettings.xml");
                        wnd.ShowDialog();
                        if (wnd.DialogResult != null)
                        {
                            if (wnd.DialogResult.Value)
                            {
                                selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost, framingUpdater.MainLayer);
                                // The short side-segment path is taken only when the plates' split
                                // info reports zero lengthening. Otherwise the whole frame is
                                // re-framed.
                                if (ShortWallEndUpdate && seg.ConnectionConfig.PlatesSplitInfo.LengthenIsZero())
                                {
                                    FramingUpdater.StartProgress(true);
                                    framingUpdater.UpdateSideSegments(framingUpdater._frame, true, ShortWallEndUpdate);
                                    framingUpdater.GetFrameMarker().SetFrameSideSegmentsMarks(framingUpdater._frame);
                                    ShortUpdate(doc, framingUpdater);
                                    // A progress run stopped by the user turns the short path's
                                    // result into Cancelled.
                                    if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser)
                                    {
                                        return Result.Cancelled;
                                    }
                                    return Result.Succeeded;
                                }
                                else
                                {
                                    var success = framingUpdater.UpdateFrame(selectedFrame.Frames[0],true);
                                    if (!success)
                                    {
                                        return Result.Succeeded;
                                    }
                                }
                            }
                        }
                        return Result.Cancelled;
                        #endregion
                    }
                }
            }
            catch { }
            finally
            {
                // Because this is in finally, it also runs after the returns above, closing a
                // progress bar that StartProgress may have opened.
                if (Ac.ProgressBar.Progress.IsShown)
                {
                    Ac.ProgressBar.Progress.Hide(true);
                }
            }
            // Reached when the guard fails, no T-join or end segment matches, or an exception was
            // swallowed.
            return Result.Succeeded;
        }
        /// <summary>
        /// Completes a partial update: recomputes opening boxes, rebuilds horizontal noggings,
        /// optionally copes beams, and persists. PersistChanges comes last so it writes the results
        /// of all earlier steps.
        /// </summary>
        static void ShortUpdate(Autodesk.Revit.DB.Document doc, FramingUpdater framingUpdater)
        {
            // Passed to the nogging update as an empty list of linked-document boxes.
            List<OrientedBoundingBoxFromElements> linkeedDocBoxes = new List<OrientedBoundingBoxFromElements>();
            var revBoxesTemp = FrameBoxes.GetOpeningBoxesRealHeight(framingUpdater._frameManager, out bool isAllSuccess);
            UpdateNoggingsProcessManager updateNogginsService = new UpdateNoggingsProcessManager(framingUpdater);
            var revOpeningBoxes = FrameBoxes.GetRealOpeningBoxes(framingUpdater._frameManager);
            // The nm => true filter selects every nogging for update.
            updateNogginsService.UpdateHorizontalNoggings(revOpeningBoxes, revBoxesTemp, linkeedDocBoxes, nm => true);
            // Coping runs after the noggings are rebuilt, and only when the frame's tool settings
            // enable it.
            if (framingUpdater._frameManager.Frame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
            {
                framingUpdater._frameManager.Frame.CopeBeamsBetweenTopAndBottom(doc);
            }
            framingUpdater.PersistChanges();
        }

        /// <summary>
        /// Same selection flow as the other prompts. The edit itself is delegated to
        /// AdditionalHorizontalElementModify, whose result is returned unchanged.
        /// </summary>
        public static Result PromptToAdditionalElement(UIDocument uiDoc, ModifyAdditionalCaptions captions)
        {
            Result result = Result.Succeeded;
            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, true);
                WallAndFrames selectedFrame;
                FamilyInstance selectedStud = StudSelectionManager.GetSingleStudInAdditionalAndFrame(uiDoc, out selectedFrame);
                SelectionUtils.ClearSelection(uiDoc); //this operation if failed raises exception and may roll back later changes

                // A selection that does not resolve to a stud returns Succeeded without any
                // message.
                if (selectedStud != null)
                {
                    if (selectedFrame?.FrameHost != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0)
                    {
                        //если нет ни одного фрейма обновить хост. надо обновить так как возможно на его основе на базе сменить подгружаемый фрейминг
                        if (selectedFrame.Frames[0].LayerInfo.MainLayer == null)
                        {
                            FrameActionUtils.FrameHostStructureChanged(selectedFrame.FrameHost);
                            return Result.Cancelled;
                        }
                        return AdditionalHorizontalElementModify.PromptToAdditionalElement(selectedFrame, selectedStud, captions, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_STATE.FRAME_HOST_TYPE);
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Opens the shop drawing settings form for the document and always reports Succeeded.
        /// </summary>
        public static Result ShowWorkshopDrawingConfig(Document doc, string windowTitle)
        {
            MainWindow.ShowShopDrawingsForm(doc);
            return Result.Succeeded;
        }

        /// <summary>
        /// Resolves the picked stud or host to its frames and saves them as XML default
        /// configuration. It reports Succeeded even if any step throws.
        /// </summary>
        public static Result SaveConfigFromFrame(UIDocument uiDoc)
        {
            try
            {
                var selectedFrame =
                    FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc);
                SelectionUtils.ClearSelection(uiDoc); //this operation if failed raises exception and may roll back later changes
                TotalWallFrameToDefaultFrameInfoUtils.SaveAsXml(selectedFrame);
            }
            catch { }
            return Result.Succeeded;
        }

        /// <summary>
        /// Turns Cancelled into Succeeded when
        /// FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation is set. For example, Cancelled
        /// with the flag true gives Succeeded, while Failed with the flag true stays Failed.
        /// </summary>
        public static Result CheckIfResultCanceled(Result result)
        {
            try
            {
                if (result == Result.Cancelled && FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation)
                {
                    return Result.Succeeded;
                }

            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// Three caption strings that PromptToAdditionalElement passes unchanged to
        /// AdditionalHorizontalElementModify.
        /// </summary>
        public class ModifyAdditionalCaptions
        {
            public string ModifyAdditionalStud;
            public string ModifyAdditionalSupportStud;
            public string ModifyAdditionalHorizontal;
        }
    }
}
