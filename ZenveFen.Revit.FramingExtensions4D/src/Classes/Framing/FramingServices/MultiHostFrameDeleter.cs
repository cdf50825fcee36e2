/*
 * Removes existing framing from framed hosts. The parameterless overload reads hosts and their
 * frames from the current selection, sorts them by level and id, clears the selection and passes
 * them to the worker overload. The worker clears each host through DeleteFrames, optionally under
 * a cancellable progress window. It then deletes the invalid studs that the selection step
 * reported. DeleteFrames takes the frames' assembly instance apart and then has each frame delete
 * itself from its host.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Actions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Ac.Mui;
using Ac.ProgressBar;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class MultiHostFrameDeleter
    {
        readonly Document _doc;

        public MultiHostFrameDeleter(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Runs the worker with the progress window shown; the three-argument overload can skip it.
        /// </summary>
        public Result DeleteFrame(List<WallAndFrames> selectedWalls, List<StudInfo> invalidStuds)
        {
            return DeleteFrame(selectedWalls, invalidStuds, true);
        }

        /// <summary>
        /// Reads the current selection, clears it and deletes the framing of the selected hosts.
        /// Exceptions here are swallowed; the result is that of the delete (Failed if it threw).
        /// </summary>
        public Result DeleteFrame()
        {
            var result = Result.Succeeded;
            try
            {
                UIDocument uiDoc = new UIDocument(_doc);

                List<StudInfo> invalidStuds;
                // Besides the host list, the selection step returns a list of invalid studs
                // through the out parameter, and the worker deletes these after the hosts.
                var selectedWalls = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, uiDoc, out invalidStuds, "", false, true, false, false, false);
                selectedWalls = SortUtilities.SortByLevelAndId(selectedWalls);
                SelectionUtils.ClearSelection(uiDoc);

                result = DeleteFrame(selectedWalls, invalidStuds);
            }
            catch
            {
            }
            
            return result;
        }
        
        public Result DeleteFrame(List<WallAndFrames> selectedWalls, List<StudInfo> invalidStuds, bool showProgress)
        {
            var result = Result.Succeeded;
            try
            {
                // With no hosts, no progress window is shown, but the invalid studs below are
                // still deleted.
                if (selectedWalls.Count > 0)
                {
                    if (showProgress)
                    {
                        Progress.Show(Localization.GetString("messageDeletingFrame"), true);
                        Progress.ShowCancelButton();
                    }
                    

                    int processedCount = 0;
                    foreach (var selectedWall in selectedWalls)
                    {
                        // Null entries are skipped. processedCount only advances for entries that
                        // reach the status line, so the shown count can stay below the list size.
                        if (selectedWall != null)
                        {
                            if (showProgress)
                            {
                                Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageDeletingMultipleFrames"), ++processedCount, selectedWalls.Count, selectedWall.FrameHost.DirectFrameHost.Id.IntegerValue, selectedWall.FrameHost.DirectFrameHost.GetMark()));
                            }

                            DeleteFrames(selectedWall, _doc);
                        }
                    }

                    // Cancellation is checked once, after every host has been handled. Returning
                    // Cancelled here also skips deleting the invalid studs, and the finally block
                    // still hides the window.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                }
                
                DeleteInvalidFrame.DeleteInvalidFrameStuds(_doc, invalidStuds);
            }
            catch
            {
                // Any exception, whether from one host or from the invalid-stud step, ends the
                // whole run as Failed. Hosts already cleared before it stay cleared.
                result = Result.Failed;
            }
            finally
            {
                if (showProgress)
                {
                    if (Progress.IsShown)
                    {
                        Progress.Hide(true);
                    }
                }
            }

            return result;
        }

        public static void DeleteFrames(WallAndFrames selectedWall, Document doc)
        {
            // The assembly is taken apart before the frames are deleted. If Disassemble throws,
            // the error is ignored and deletion still goes ahead.
            AssemblyInstance assemblyInstance = FrameAssemblyUtils.GetAssemblyInstanceFromFrame(selectedWall.Frames, doc);
            if (assemblyInstance != null)
            {
                try
                {
                    assemblyInstance.Disassemble();
                }
                catch
                {
                }
            }

            foreach (TotalFrame totalFrame in selectedWall.Frames)
            {
                totalFrame.DeleteFrameFrom(selectedWall.FrameHost);
            }
        }
    }
}
