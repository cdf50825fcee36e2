/*
 * Finds the vertical stud segment through the middle of the frame and updates the middle stud
 * ridge block placed on it. CreateUpdate makes sure the frame has a MiddleStudBlockManager,
 * refreshes its Segment from the current geometry, and hands that segment to the inherited
 * UpdateVertical. The block configuration in the frame's middle stud ridge settings drives both
 * the base updater built in the constructor and the items returned by GetItemsToPlace.
 */
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge
{
    /// <summary>
    /// Updates middle stud.
    /// </summary>
    public class MiddleStudUpdater : StudCustomUpdater
    {
        private readonly WallFramingManager _frameManager;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MiddleStudUpdater(WallFramingManager frameManager, FrameBoxes frameBoxes) : base(new StudsUpdaterCustom(frameManager,
            frameBoxes, frameManager.Frame.DefaultFrameInfo.RidgeSettings.MiddleStudRidge.Block), frameManager, frameManager.Frame.DefaultFrameInfo.RidgeSettings.MiddleStudRidge.Block)
        {
            _frameManager = frameManager;
        }



        /// <summary>
        /// Creates updates.
        /// </summary>
        public void CreateUpdate()
        {
            if (_frameManager.Frame.MiddleStudManager == null)
            {
                _frameManager.Frame.MiddleStudManager = new MiddleStudBlockManager();
            }

            // If no center segment can be found, the manager keeps its previous Segment, and that
            // is what UpdateVertical receives.
            CreateUpdateSegment(_frameManager.Frame.MiddleStudManager);
            UpdateVertical(_frameManager.Frame.MiddleStudManager.Segment);
        }


        /// <inheritdoc />
        protected override List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            // Items are analysed as a T join at the origin, using the current layer width. The
            // host's left-to-right direction is passed once and its normal twice.
            var analyzer = new CustomJoinAnalyzer(_frameManager.Frame.DefaultFrameInfo.RidgeSettings.MiddleStudRidge.Block,
                _frameManager.Frame.GetCurrentLayerWidth(), doc);
            return analyzer.AnalyzeT(XYZ.Zero, _frameManager.FrameHost.Fv.LeftToRight,
                _frameManager.FrameHost.Fv.Normal, _frameManager.FrameHost.Fv.Normal);
        }

        private void CreateUpdateSegment(MiddleStudBlockManager manager)
        {
            var centerSegment = GetCenterSegment();
            if (centerSegment == null)
            {
                return;
            }

            // The first time, the computed segment is stored as it is. After that, CloneWithUID is
            // called on the new segment with the stored one, and the result replaces it.
            manager.Segment = manager.Segment == null ? centerSegment : centerSegment.CloneWithUID(manager.Segment);
        }

        private VerticalFrameSegment? GetCenterSegment()
        {
            var res = TopBottomProfileDetector.GetFrameFrameHostProfileForStuds(_frameManager);

            var intMngr = new IntersectManager(res, _frameManager.DatumPlane);

            var center = TotalFrameUtils.GetFrameCenter(_frameManager);
            var vector = _frameManager.FrameHost.Fv.BottomToTop;
            // An unbound line through the frame center, running bottom to top, is intersected with
            // the host profile used for studs.
            var list = intMngr.GetIntersectionsFromUnboundLine(LineUtils.NewLineUnbound(center, vector), vector);

            if (list != null && list.Count >= 2)
            {
                // Sorting along the bottom-to-top vector puts the lowest hit first and the highest
                // last. After FixMoreThenTwoPointsInStud, the segment runs from the first point to
                // the last.
                list.Sort(new XYZ_ByDirectionComparer(vector));
                IntersectManager.FixMoreThenTwoPointsInStud(list);
                var line = LineUtils.NewLineBound(list.First(), list.Last());

                var topBottomProfileHost = ConnectsToTopBottomProfileHelper.GetFromFrame(_frameManager.Frame);

                // The top and bottom UIDs come from the profile segments connected at the
                // segment's highest and lowest points.
                return new VerticalFrameSegment(line)
                {
                    TopUID = topBottomProfileHost.GetConnectedTopSegmentUid(list.Last()),
                    BottomUID = topBottomProfileHost.GetConnectedBottomSegmentUid(list.First())
                };
            }

            // With fewer than two intersections no segment can be bounded, so null is returned.
            return null;
        }
    }
}
