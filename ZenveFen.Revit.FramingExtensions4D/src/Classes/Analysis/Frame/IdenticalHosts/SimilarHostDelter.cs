/*
 * Deletes the frames of one chosen host through a caller-supplied delete callback, then finds
 * hosts with the same profile and deletes their matching frames through the same callback. The
 * static entry takes the host from the current selection or, failing that, from a stud the user
 * picks, and hands it to an instance that carries the document and callback into Delete. The
 * second callback run happens only after the first returns Succeeded and the unique-frame check
 * allows it. An exception is swallowed and the last result reached is returned, Cancelled by
 * default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    public class SimilarHostDelter
    {
        /// <summary>
        /// Deletion routine supplied by the caller; it gets the hosts whose frames should go plus
        /// the studs to treat as invalid, and its Result decides whether the identical hosts are
        /// processed.
        /// </summary>
        private readonly Func<List<WallAndFrames>, List<StudInfo>, Result> _delete;
        /// <summary>
        /// Document in which hosts with the same profile are searched.
        /// </summary>
        private UIDocument _uiDoc;

        public SimilarHostDelter(UIDocument uidoc, Func<List<WallAndFrames>, List<StudInfo>, Result> delete)
        {
            _uiDoc = uidoc;
            _delete = delete;
        }

        /// <summary>
        /// Returns Cancelled when no host can be resolved, when the delete is refused or not run,
        /// or when any step throws.
        /// </summary>
        public static Result PromptToDeleteIdenticalFrames(UIDocument uiDoc,
            Func<List<WallAndFrames>, List<StudInfo>, Result> deleteCallback, string progressCaption)
        {
            Result result = Result.Cancelled;
            try
            {
                var hostList = FramedHostObjectSelectionManager.GetHostObjectsFromSelection(uiDoc,
                    new FramedHostObjectSelectionFilter(false, null, false));

                WallAndFrames selectedHost;
                // Exactly one selected host is used directly; zero or several fall back to asking
                // for a stud and taking its frame host.
                if (hostList.Count == 1)
                {
                    selectedHost = WallAndFrames.Get(hostList.First());
                }
                else
                {
                    selectedHost = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, false);
                }

                if (selectedHost != null)
                {
                    var updater = new SimilarHostDelter(uiDoc, deleteCallback);
                    // The selected host starts with an empty invalid-stud list; the similar hosts
                    // below get one too.
                    result = updater.Delete(selectedHost, new List<StudInfo>(), progressCaption);
                }
            }
            catch
            {
            }

            return result;
        }

        public Result Delete(WallAndFrames selectedHost, List<StudInfo> invalidStuds, string progressCaption)
        {
            Result result = Result.Cancelled;
            try
            {
                // All is true for an empty frame list, but the Any check that follows stops that
                // case before the flag is used.
                var isWoodBasedHost = selectedHost.Frames.All(x =>
                    x.GetConfigurationType() == DataClasses.DefaultConfig.Config.ConfigurationType.Wood);
                //Any frame in the list
                if (selectedHost.Frames.Any())
                {
                    if (isWoodBasedHost)
                    {
                        // For an all-wood host the frames passed in are replaced by those read
                        // again from its frame host.
                        selectedHost = WallAndFrames.Get(selectedHost.FrameHost);
                    }

                    //remove the frames in the selected host pattern
                    result = _delete(new List<WallAndFrames> {selectedHost}, invalidStuds);
                    //success => delete all the frames from the identical
                    if (result == Result.Succeeded && UniqueFrameFilter.IsCommandAllowedToProceed(selectedHost))
                    {
                        // Reached only when the first deletion succeeded and the host is not
                        // flagged as a unique frame; otherwise the first deletion's result is
                        // returned.
                        List<Element> similarHosts =
                            FrameHostSameProfileFinder.GetSimmilarHosts(_uiDoc, selectedHost.FrameHost,
                                FrameHostComaringOptions.GetFindIdenticalOptions());
                        //remove the selected host from the list
                        similarHosts.RemoveAll(x => x.Id == selectedHost.FrameHost.ParentHost.Id);
                        //we have similar hosts
                        if (similarHosts.Any())
                        {
                            var similarHostAndFrames = new List<WallAndFrames>();
                            // Each found Element is cast to HostObject as the loop runs; a throw
                            // anywhere in the loop leaves the result of the first deletion.
                            foreach (HostObject similarHost in similarHosts)
                            {
                                // Starts as a bare host wrapper whose frame list is filled below
                                // for non-wood hosts.
                                var similarHostInfo = new WallAndFrames(similarHost);
                                if (isWoodBasedHost)
                                {
                                    // A wood host takes every frame WallAndFrames.Get finds, with
                                    // no matching against the selected host's frames.
                                    similarHostInfo = WallAndFrames.Get(similarHost);
                                }
                                else
                                {
                                    // A non-wood host keeps only frames whose configuration type
                                    // and layer both match some frame of the selected host; a
                                    // frame of the same type on another layer is left out.
                                    List<TotalFrame> similarHostTotalFrames =
                                        TotalFrameUtils.GetTotalFramesFromElement(similarHost);
                                    //Add all found creted frames
                                    similarHostInfo.Frames.AddRange(similarHostTotalFrames.FindAll(x =>
                                        selectedHost.Frames.Any(y =>
                                            x.GetConfigurationType()==y.GetConfigurationType()
                                            && Revit.FramingExtensions4D.Frame.Layers.LayerComparer.IsEqual(x.LayerInfo, y.LayerInfo))));
                                }

                                // Hosts that end up with no frames are dropped, so the callback
                                // only receives hosts with something to delete.
                                if (similarHostInfo != null && similarHostInfo.Frames.Any())
                                {
                                    similarHostAndFrames.Add(similarHostInfo);
                                }
                            }

                            // The method's result becomes that of this second call; it runs even
                            // if every similar host was dropped and the list is empty.
                            result = _delete(similarHostAndFrames, new List<StudInfo>());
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
