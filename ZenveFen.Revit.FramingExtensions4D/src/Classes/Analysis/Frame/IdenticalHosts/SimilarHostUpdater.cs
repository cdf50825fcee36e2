/*
 * Updates the frames of one selected host through a caller-supplied callback and then copies them
 * to similar hosts. The static prompt gathers hosts and frames from the selected studs or hosts,
 * sorts them by level and id, and goes on only when exactly one host remains. Update keeps only
 * wood frames, falling back to the host's main frame when none remain, runs the callback, and
 * copies on success when both the assembly and the unique-frame checks allow it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    public class SimilarHostUpdater
    {
        /// <summary>
        /// Update routine supplied by the caller; its Result decides whether the copy step runs.
        /// </summary>
        private readonly Func<List<WallAndFrames>, Result> _update;
        private Autodesk.Revit.UI.UIDocument _uidoc;

        public SimilarHostUpdater(Autodesk.Revit.UI.UIDocument uidoc,
            System.Func<System.Collections.Generic.List<WallAndFrames>, Autodesk.Revit.UI.Result> update)
        {
            _uidoc = uidoc;
            _update = update;
        }

        public static Result PrompToUpdateIdenticalHosts(UIDocument uiDoc,
            Func<List<WallAndFrames>, Result> updateCallback, string progressCaption)
        {
            Result result = Result.Cancelled;

            try
            {
                var invalidStuds = new List<StudInfo>();
                // Hosts and frames are read from the current selection with a fixed set of option
                // flags; the invalid studs come back through the out parameter.
                List<WallAndFrames> hostsList =
                    FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc,
                        out invalidStuds, "", false, true, false, false, false);
                hostsList = SortUtilities.SortByLevelAndId(hostsList);
                SelectionUtils.ClearSelection(uiDoc);

                if (hostsList.Any())
                {
                    // With several hosts the same query runs again and its result replaces the
                    // sorted list.
                    if (hostsList.Count > 1)
                    {
                        hostsList = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document,
                            uiDoc, out invalidStuds, "", false, true, false, false, false);
                    }

                    // Only a single host goes on; zero or several hosts give Cancelled.
                    if (hostsList.Count == 1)
                    {
                        var updater = new SimilarHostUpdater(uiDoc, updateCallback);
                        result = updater.Update(hostsList.FirstOrDefault(),
                            progressCaption);
                    }
                    else
                    {
                        result = Result.Cancelled;
                    }
                }
                else
                {
                    result = Result.Cancelled;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Edits the frame list of the caller's object in place before anything else runs.
        /// </summary>
        public Result Update(WallAndFrames selectedHost, string copyToSimilarProgressCaption)
        {
            Result result = Result.Cancelled;
            try
            {
                //Removes the case when host has other configurations than wood
                selectedHost.Frames.RemoveAll(x =>
                    x.GetConfigurationType() != DataClasses.DefaultConfig.Config.ConfigurationType.Wood);
                // When no wood frame remains, the host's main frame is added so the update still
                // has a frame to work on.
                if (selectedHost.Frames.Count == 0)
                {
                    selectedHost.Frames.Add(TotalFrameUtils.GetMainFrame(selectedHost.FrameHost));
                }

                if (selectedHost.Frames.Any())
                {
                    // Checked before the update, so a host whose assembly is not a main assembly
                    // is refused with a warning and left unchanged.
                    if (UniqueFrameFilter.IsCommandAllowedToProceedMainSecondaryAssemblySituation(selectedHost))
                    {
                        //update the frames in the selected host
                        result = _update(new List<WallAndFrames> {selectedHost});
                        //success => copy the frames to the identical hosts
                        if (result == Result.Succeeded && UniqueFrameFilter.IsCommandAllowedToProceed(selectedHost))
                        {
                            // The copy result replaces the update result; when the unique-frame
                            // check refuses, the update is kept and Succeeded is returned.
                            return CopyFramesToSimilar.CopyToSimilar(selectedHost, _uidoc,
                                copyToSimilarProgressCaption,
                                CopyFrameOptions.GetDefaultOptions(_uidoc));
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }
    }
}
