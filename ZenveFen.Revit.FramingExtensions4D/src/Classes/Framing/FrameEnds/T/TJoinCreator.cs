using System.Collections.Generic;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    /// <summary>Frames the T-joins of the walls that join the framed wall, as the frame is created.</summary>
    public class TJoinCreator
    {
        private readonly WallFramingManager _frameManager;

        public TJoinCreator(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Frames the T-joins around the opening boxes, with the T-join splits of the updater, and
        /// gives the boxes of the T-joins made (those of gaps marked so). True when the user
        /// stopped the progress.
        /// </summary>
        public bool CreateTJoins(List<OrientedXYZBox> openingBoxes, FramingUpdater framingUpdater, ref List<OrientedXYZBox> tJoinBoxes)
        {
            if (TJoinManager.FrameTTypeJoins(_frameManager.FrameHost.Document, _frameManager.Frame, _frameManager.FrameHost, openingBoxes,
                    _frameManager.FrameHostProfile, framingUpdater._neededTJoinSplits ?? new List<SegmentSplitInfo>(), _frameManager))
            {
                return true;
            }
            tJoinBoxes = FrameBoxes.GetTJoinBoxes(_frameManager);
            return false;
        }
    }
}
