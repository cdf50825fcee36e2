/*
 * Commands to modify or delete a brace group the user picks in Revit. Both commands pick one
 * element through the brace group filter, take the first frame of its host, and find the group
 * holding that element. Modify opens the configuration window. On confirmation it rebuilds the
 * group's beams, or removes the group if it is invalid or flagged for deletion. Both commands end
 * by persisting the frame on its host and, unless short updates are enabled, running a full frame
 * update, where a true result turns into Cancelled. Any exception ends in Cancelled.
 */
using System;
using Ac.ProgressBar;
using ZenveFen.Common.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Actions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.Modify {
    public static class BraceGroupModifyer {
        /// <summary>
        /// Returns Cancelled on a failed pick, a missing main layer, no matching group, a dialog
        /// not confirmed, a user cancel in the progress bar, a true frame update result, or any
        /// exception.
        /// </summary>
        public static Result PromtToModifyBraceGroup(UIDocument uiDoc, BeamTypesCahce beamCache, string caption) {
            try {
                FamilyInstance selectedBraceGroupItem;
                WallAndFrames selectedWallAndFrame = PromtToSelectBraceGroup(uiDoc, out selectedBraceGroupItem);
                if (selectedBraceGroupItem != null && selectedWallAndFrame != null && selectedWallAndFrame.FrameHost != null && selectedWallAndFrame.Frames != null && selectedWallAndFrame.Frames.Count > 0) {
                    var frameHost = selectedWallAndFrame.FrameHost;
                    var frame     = selectedWallAndFrame.Frames[0];
                    // Without a main layer, the host structure is reported as changed and nothing
                    // is modified.
                    if (frame.LayerInfo.MainLayer == null) {
                        FrameActionUtils.FrameHostStructureChanged(frameHost);
                        return Result.Cancelled;
                    }
                    BraceGroup group;
                    // The group stays null when the picked element belongs to no group of this
                    // frame.
                    frame.SearchBracingGroupBeams(selectedBraceGroupItem.UniqueId, out group);
                    if (group != null) {
                        var    window = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
                        var    doc    = uiDoc.Document;
                        window.Init(group, frame, doc, 88, beamCache, FormShowReason.ModifyInstanceConfiguration);
                        window.SetTitle(caption, doc, frame, null);
                        window.configGrid.Visibility   = System.Windows.Visibility.Hidden;
                        window.configBorder.Visibility = System.Windows.Visibility.Hidden;
                        window.Width = 690;
                        window.Height = 700;
                        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(window, "BraceGroupWindowSettings.xml");
                        window.ShowDialog();
                        // A null or false dialog result means the user closed the window without
                        // confirming.
                        if (window.DialogResult != null) {
                            if (window.DialogResult.Value) {
                                try {
                                    // The finally block hides the progress bar on every exit from
                                    // this block, including the early returns.
                                    Progress.Show(caption, true);
                                    Progress.ShowCancelButton();
                                    // An invalid group, or one flagged DeleteGroup in the window,
                                    // has its beams removed and is dropped from the frame's
                                    // manager.
                                    if (group.IsValid(doc) && !group.Settings.DeleteGroup) {
                                        // Symbols are resolved for the current layer width. The
                                        // horizontal symbol is resolved only when nogging is
                                        // enabled.
                                        var mainSymbol = group.Settings.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                                        FamilySymbol horizontalSymbol = null;
                                        if (group.Settings.AddBridgingNogging) {
                                            horizontalSymbol = group.Settings.HorizontalType.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                                        }
                                        var studType    = frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo.GetDefaultSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                                        // User cancellation is checked before and after the model
                                        // changes.
                                        if (Progress.IsShown && Progress.WasTerminatedByUser) {
                                            return Result.Cancelled;
                                        }
                                        // The settings are applied to the group first, then its
                                        // beams are created or updated with the symbols. Cutting
                                        // and marking then run on those beams, and marks are set
                                        // across the frame.
                                        var updater = new BraceGroupUpdater(frame, frameHost, studType, true);
                                        updater.UpdateBraceGroupInfoFromNeededGroup(group);
                                        updater.CreateUpdate(group, mainSymbol, horizontalSymbol);
                                        updater.CutBraceGroup(group);
                                        frame.GetFrameMarker(frameHost).SetBraceGroupsMarks(frame);
                                        if (Progress.IsShown && Progress.WasTerminatedByUser) {
                                            return Result.Cancelled;
                                        }
                                        // The document is regenerated before beam formulas are
                                        // filled at both ends, relative to the frame's
                                        // start-to-end direction.
                                        doc.RegenerateDocument();
                                        BeamAutoParameterFiller.AutoCalculateFormulas(doc, frame, @group.GetAllBeams(doc), frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both, true);
                                    } else {
                                        @group.RemoveAllBeams(doc);
                                        frame.BracingGroupManager.Groups.Remove(@group);
                                    }
                                    // The frame is persisted in both branches, so its stored group
                                    // list matches the model.
                                    frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
                                    if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && FramingUpdater.GetUpdaterForFrame(selectedWallAndFrame.FrameHost, selectedWallAndFrame.Frames[0]).UpdateFrame(selectedWallAndFrame.Frames[0])) {
                                        return Result.Cancelled;
                                    }
                                    return Result.Succeeded;
                                } finally {
                                    if (Progress.IsShown) {
                                        Progress.Hide(true);
                                    }
                                }
                            }
                        }
                    }
                }
            } catch (Exception) {
                // ignored
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Uses the brace group filter over the stud filter, so only studs that belong to a group
        /// can be picked. The selection is cleared afterwards.
        /// </summary>
        private static WallAndFrames PromtToSelectBraceGroup(UIDocument uiDoc, out FamilyInstance selectedBraceGroupItem) {
            WallAndFrames selectedWallAndFrame = null;
            var filter = new BraceGroupElementSelectionFilter(new StudSelectionFilter());
            selectedBraceGroupItem = StudSelectionManager.GetSingleStud(uiDoc, out selectedWallAndFrame, filter, FramingLocalizationUtils.GetString("messageSelectBraceGroup"));
            uiDoc.ClearSelection();
            return selectedWallAndFrame;
        }

        /// <summary>
        /// Deletes without a dialog: removes the group's beams, drops the group, persists the
        /// frame, then applies the same update rule as modify.
        /// </summary>
        public static Result PromptToDelete(UIDocument uiDoc) {
            try {
                FamilyInstance selectedBraceGroupItem;
                WallAndFrames  selectedWallAndFrame = PromtToSelectBraceGroup(uiDoc, out selectedBraceGroupItem);
                if (selectedBraceGroupItem != null && selectedWallAndFrame != null && selectedWallAndFrame.FrameHost != null && selectedWallAndFrame.Frames != null && selectedWallAndFrame.Frames.Count > 0) {
                    var frameHost = selectedWallAndFrame.FrameHost;
                    var doc = uiDoc.Document;
                    var frame = selectedWallAndFrame.Frames[0];
                    BraceGroup group;
                    frame.SearchBracingGroupBeams(selectedBraceGroupItem.UniqueId, out group);
                    if (group != null) {
                        group.RemoveAllBeams(doc);
                        frame.BracingGroupManager.Groups.Remove(@group);
                        frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
                        if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame)) {
                            return Result.Cancelled;
                        }

                        return Result.Succeeded;
                    }
                }
            } catch (Exception) {
                // ignored
            }
            return Result.Cancelled;
        }
    }
}
