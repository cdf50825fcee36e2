/*
 * Regenerates the details of every frame in a list of walls while showing progress, and reports
 * the outcome as a Revit command result. For each frame it gets an updater for the frame and its
 * host, deletes the frame's existing details, rebuilds them, writes the framing mark and persists
 * the changes. A cancelled rebuild ends the run at once. Any exception ends it as a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Ac.Mui;
using Ac.ProgressBar;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public class UpdateDetailsInFrame
    {
        private Document _doc;

        /// <summary>
        /// Walls whose Frames is null are skipped, both in the progress total and in the loop.
        /// </summary>
        private readonly List<WallAndFrames> _frames;

        public UpdateDetailsInFrame(Document doc, List<WallAndFrames> frames)
        {
            _doc = doc;
            _frames = frames;
        }
        

        public Autodesk.Revit.UI.Result UpdateDetails()
        {
            try
            {
               FramingUpdater.StartProgress(true, Localization.GetString("globalMessageUpdatingDetails"), true);

                // This is the total shown in the status text. For example, walls with 3 and 4
                // frames give 7.
                var framesCount = _frames.Where(x => x.Frames != null).Sum(x=>x.Frames.Count);

                var current = 0;

                foreach (var wallAndFrames in _frames)
                {
                    if (wallAndFrames.Frames == null)
                    {
                        continue;
                    }

                    foreach (var frame in wallAndFrames.Frames)
                    {
                        // The counter is incremented before formatting, so the first frame reads
                        // as 1 of 7.
                        Progress.SetStatus(
                            string.Format(Localization.GetString("globalMessageUpdatingDetailsMulti"),
                                ++current, framesCount));

                        var updater = FramingUpdater.GetUpdaterForFrame(wallAndFrames.FrameHost, frame);

                        FramingUpdater.DeleteAllDetails(frame, _doc, false, false);

                        // A true result stops the run. Frames persisted before this one keep their
                        // new details, and later frames are left untouched.
                        var cancel = updater.UpdateDetails(false);
                        if (cancel)
                        {
                            return Autodesk.Revit.UI.Result.Cancelled;
                        }

                        updater.GetFrameMarker().WriteFramingMarkForDetails(updater._frameManager.Frame);
                      
                        updater.PersistChanges();
                    }
                }

                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch 
            {
            }
            finally
            {
                // The finally block runs on success, cancellation and exception alike, so the
                // progress window closes in each case.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }
            // Reached only when an exception was caught above, so any error is reported as
            // failure.
            return Autodesk.Revit.UI.Result.Failed;
        }
    }
}
