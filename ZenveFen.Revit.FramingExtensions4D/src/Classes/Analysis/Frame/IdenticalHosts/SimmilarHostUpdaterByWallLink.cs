/*
 * Resets one selected host's framing to its default and then copies its frames to similar hosts.
 * The static prompt reads hosts and frames from the selected studs or hosts, sorts them by level
 * and id, and hands a single remaining host to Update. Update keeps only wood frames, using the
 * main frame when none remain, runs the reset, and copies only when the reset succeeds and the
 * host is not flagged as a unique frame. Exceptions are swallowed and the last result reached is
 * returned.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    public class SimmilarHostUpdaterByWallLink
    {
        private UIDocument _uidoc;

        public SimmilarHostUpdaterByWallLink(UIDocument uidoc)
        {
            _uidoc = uidoc;
        }

        /// <summary>
        /// Returns Cancelled when the selection yields no host or several hosts, or when a step
        /// throws.
        /// </summary>
        public static Result PromptToUpdateIdenticalByLink(UIDocument uiDoc, string progressCaption)
        {
            Result result = Result.Cancelled;

            try
            {
                var invalidStuds = new List<StudInfo>();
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

                    if (hostsList.Count == 1)
                    {
                        var updater = new SimmilarHostUpdaterByWallLink(uiDoc);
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
        /// The frame list of the caller's object is edited in place.
        /// </summary>
        public Result Update(WallAndFrames selectedHost, string copyToSimilarProgressCaption)
        {
            Result result = Result.Cancelled;
            try
            {
                //Removes any frame that is different than wood - in order for ChangeWallFramingToDefault to succeed
                selectedHost.Frames.RemoveAll(x =>
                    x.GetConfigurationType() != DataClasses.DefaultConfig.Config.ConfigurationType.Wood);
                // The host's main frame is added when the wood filter emptied the list.
                if (selectedHost.Frames.Count == 0)
                {
                    selectedHost.Frames.Add(TotalFrameUtils.GetMainFrame(selectedHost.FrameHost));
                }

                if (selectedHost.Frames.Any())
                {
                    // A host whose assembly is not a main assembly is refused here with a warning,
                    // before its framing is reset.
                    if (UniqueFrameFilter.IsCommandAllowedToProceedMainSecondaryAssemblySituation(selectedHost))
                    {
                        //reset the framing of the selected host to its default
                        result = FrameDefaultUtilities.ChangeWallFramingToDefault(
                            new List<WallAndFrames> {selectedHost},
                            _uidoc, Actions.FrameActionUtils.FrameHostStructureChanged);
                        //success => copy the frames to the identical hosts
                        if (result == Result.Succeeded && UniqueFrameFilter.IsCommandAllowedToProceed(selectedHost))
                        {
                            // Returns the copy result; when the unique-frame check refuses, the
                            // reset is kept and Succeeded is returned.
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
