using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    /// <summary>What the T-joins of a frame need once its plates are final.</summary>
    public class TJoinFrameExtensions
    {
        private readonly WallFramingManager _frameManager;

        public TJoinFrameExtensions(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// The joins of type T2YP0X1ZB, which stand on the plates, are framed again around the
        /// opening boxes; then the panel is extended to the joining walls and split there.
        /// </summary>
        public void FixTJoinsAndExtendIfNeeded(FramingUpdater framingUpdater, List<OrientedXYZBox> openingBoxes)
        {
            var frame = _frameManager.Frame;
            try
            {
                if (frame.TJoinsManger?.TJoins != null && frame.TJoinsManger.TJoins.Any(x => x.JoinType == TJoinType.T2YP0X1ZB))
                {
                    framingUpdater.UpdateTJoins(frame, _frameManager.FramingSymbols.VerticalStudSymbol.B, openingBoxes);
                }
            }
            catch
            {
            }

            try
            {
                new TJoinPanelSplitter(frame, _frameManager.WallConnectionInfo, _frameManager.FrameHostProfile).ExtendToAndSplit();
            }
            catch
            {
            }
        }
    }
}
