using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.Updaters;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// Places the block of a corner ridge that stands over (or under) an opening's header or sill
    /// as cripples: each member of the block as the stepped ridge lays it, cut where it meets the
    /// header or sill found along it.
    /// </summary>
    public class CornerCrippleRidgeUpdaterCustom : RidgeBlockUpdater
    {
        private readonly PointAndElement _headerIntersection;

        public CornerCrippleRidgeUpdaterCustom(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes, PointAndElement headerIntersection)
            : base(frameManager, openingBoxes)
        {
            _headerIntersection = headerIntersection;
        }

        /// <summary>
        /// The stepped ridge's line, its end on the header's side moved onto the plane through the
        /// header point across the frame's bottom-to-top direction.
        /// </summary>
        protected override Line GetInsertLineOnVerticalRidgeProfile(CustomJoinItemAnalyzed item, ProfileNode profileNode, out int neededEndPoint)
        {
            var line = base.GetInsertLineOnVerticalRidgeProfile(item, profileNode, out neededEndPoint);
            var point = _headerIntersection?.Point;
            if (line == null || point == null)
            {
                return line;
            }

            var plane = PlaneUtils.NewPlane(_fv.BottomToTop, point);
            var p0 = line.GetEndPoint(0);
            var p1 = line.GetEndPoint(1);
            var headerIsAtP1 = (point - p0).DotProduct(p1 - p0) > 0 && p1.DistanceTo(point) < p0.DistanceTo(point);
            return LineUtils.TrimExtendLineEndPointToPlane(line, plane, headerIsAtP1 ? 1 : 0);
        }
    }
}
