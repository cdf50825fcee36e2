/*
 * Lets the user pick one opening in a framed host and flips that opening's frame-end intersection
 * resolve type. It then stores the frame back on the host and runs the frame's updater. The
 * opening is looked up by UID in the first frame returned with the selection.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Services
{
    public class ReverseOpeningFrameEndIntersectionService
    {
        private  UIDocument _uiDoc;

        public ReverseOpeningFrameEndIntersectionService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Returns Succeeded only when an opening is found and the updater's Update returns false.
        /// No selection, a missing opening, a true result or any exception all leave the result as
        /// Cancelled.
        /// </summary>
        public Result PromptToReverseDeleteType()
        {
            Result result = Result.Cancelled;
            try
            {
                WallAndFrames wallAndFrames;
                string uid;
                var opening = FramedHostObjectSelectionManager.GetSingleOpeningAndFrame(_uiDoc, out uid, out wallAndFrames, true, true, false);
                // The selection is cleared right after picking, whether or not anything was found.
                SelectionUtils.ClearSelection(_uiDoc);
                if (!string.IsNullOrWhiteSpace(uid) && wallAndFrames != null && wallAndFrames.FrameHost != null)
                {
                    // Only the first frame is searched for the UID.
                    var frame = wallAndFrames.Frames[0];
                    var openingFromFrame = FrameOpeningUtils.FindOpening(frame, uid);

                    if (openingFromFrame != null)
                    {
                        openingFromFrame.InstanceSettings.FrameEndIntersectionResolveType = Flip(openingFromFrame.InstanceSettings.FrameEndIntersectionResolveType);

                        // Persisting comes before the update, so the flipped setting is written to
                        // the host's main layer even when the result ends as Cancelled.
                        frame.PersistOn(wallAndFrames.FrameHost, frame.LayerInfo.MainLayer);

                        if (!FramingUpdater.GetUpdaterForFrame(wallAndFrames.FrameHost, frame).Update(frame))
                        {
                            result = Result.Succeeded;
                        }
                        
                    }
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Maps TrimFrameEndAndAdjacentOpenings (the same value as DeleteFrameEnd) to
        /// DeleteOpeningElements and every other value to DeleteFrameEnd, so each flip reverses the last.
        /// </summary>
        OpeningFrameEndIntersectsResolveType Flip(OpeningFrameEndIntersectsResolveType resolveType)
        {
            if (resolveType == OpeningFrameEndIntersectsResolveType.TrimFrameEndAndAdjacentOpenings)
            {
                return OpeningFrameEndIntersectsResolveType.DeleteOpeningElements;
            }
            return OpeningFrameEndIntersectsResolveType.DeleteFrameEnd;
            
        }
    }
}
