/*
 * Rebuilds existing framing for the selected hosts. Hosts and their frames come from the current
 * selection, are sorted by level and id, and the selection is cleared before updating. Each host's
 * frames are sorted and updated one at a time, each inside its own transaction group. The group is
 * assimilated on success and rolled back on failure or cancel, so one bad frame does not undo the
 * others. Frames without layer information go to FrameActionUtils.FrameHostStructureChanged
 * instead. A progress window with a cancel button reports each host and is checked after every
 * frame.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using Ac.ProgressBar;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.Actions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class MultiHostFrameUpdater
    {
        readonly Document _doc;
        readonly UIDocument _uiDoc;

        public MultiHostFrameUpdater(UIDocument uiDoc)
        {
            _doc = uiDoc.Document;
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Exceptions are swallowed and leave the result at its last value. The finally block hides
        /// the progress window if the inner overload left it open.
        /// </summary>
        public Result UpdateFrame()
        {
            var result = Result.Succeeded;

            try
            {
                Document doc = _uiDoc.Document;

                var selectedWalls = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(doc, _uiDoc);
                selectedWalls = SortUtilities.SortByLevelAndId(selectedWalls);


                SelectionUtils.ClearSelection(_uiDoc);
                result = UpdateFrame(selectedWalls);
            }
            catch
            {
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return result;
        }

        /// <summary>
        /// Exceptions are swallowed; the result is Failed if a frame update threw, Cancelled if the user cancels.
        /// </summary>
        public Result UpdateFrame(List<WallAndFrames> selectedWalls)
        {
            var result = Result.Succeeded;

            try
            {
                // An empty list returns Succeeded without showing the progress window.
                if (selectedWalls.Count > 0)
                {
                    Progress.Show(Localization.GetString("messageUpdatingFrame"), true);
                    Progress.ShowCancelButton();

                    int processedCount = 0;
                    foreach (var selectedWall in selectedWalls)
                    {
                        // processedCount counts hosts, not frames, so a host with three frames
                        // shows a single step.
                        Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleFrames"), ++processedCount, selectedWalls.Count, selectedWall.FrameHost.DirectFrameHost.Id.IntegerValue, selectedWall.FrameHost.DirectFrameHost.GetMark()));

                        FrameAction frameAction = FrameAction.Update;

                        selectedWall.SortFrames();
                        foreach (TotalFrame totalFrame in selectedWall.Frames)
                        {
                            var additionalMainMaterial = totalFrame.LayerInfo;
                            // A frame with no layer info or no main layer is not updated.
                            // FrameHostStructureChanged handles the host instead, with the
                            // progress window hidden while it runs and shown again afterwards. No
                            // transaction group is opened for such a frame.
                            if (additionalMainMaterial == null || additionalMainMaterial.MainLayer == null)
                            {
                                Progress.Hide(false);
                                FrameActionUtils.FrameHostStructureChanged(selectedWall.FrameHost);
                                Progress.Show(false);
                                continue;
                            }

                            // The global transaction is committed before the group starts, and
                            // CommitTransactionWallPlus is called on both sides of the frame's
                            // work, so that work falls inside this frame's group. If Start throws,
                            // the error is ignored, and any later RollBack or Assimilate error is
                            // swallowed too.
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

                            bool frameFailed = false;
                            try
                            {
                                if (frameAction == FrameAction.Update)
                                {
                                    FramingUpdater frameUpdater = new FramingUpdater(selectedWall.FrameHost, totalFrame);
                                    // A true return is treated as failure. The result becomes
                                    // Failed and the frame's group is rolled back, and the loop
                                    // goes on with the next frame.
                                    if (frameUpdater.UpdateFrame(totalFrame, false, null, false))
                                    {
                                        frameFailed = true;
                                        result = Result.Failed;
                                    }
                                }
                            }
                            catch
                            {
                                frameFailed = true;
                                result = Result.Failed;
                            }

                            GlobalTransaction.CommitTransactionWallPlus();

                            try
                            {
                                // On cancel, the group for this frame is rolled back, so only its
                                // changes are undone. Frames that were already assimilated stay.
                                // A frame whose update threw is rolled back the same way.
                                if (frameFailed || (Progress.IsShown && Progress.WasTerminatedByUser))
                                {
                                    tg.RollBack();
                                }
                                else
                                {
                                    tg.Assimilate();
                                }
                            }
                            catch
                            {
                            }

                            // Cancel returns at once from inside both loops. Remaining frames and
                            // hosts are left untouched, and Cancelled replaces any earlier Failed.
                            if (Progress.IsShown && Progress.WasTerminatedByUser)
                            {
                                return Result.Cancelled;
                            }

                            // With several hosts the active view is redrawn after every frame; a
                            // single host is not refreshed here.
                            if (selectedWalls.Count > 1)
                            {
                                DocumentRefreshUtils.RefreshActiveView(_uiDoc);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return result;
        }
    }
}
