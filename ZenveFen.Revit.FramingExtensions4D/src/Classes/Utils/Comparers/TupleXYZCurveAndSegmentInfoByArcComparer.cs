/*
 * Orders point-and-segment tuples by position along an arc. Each tuple's point is projected onto
 * the arc's plane, and the projected points are ranked by their raw parameter on the arc. The
 * constructor prepares the arc's start point and plane once.
 */
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    public class TupleXYZCurveAndSegmentInfoByArcComparer : IComparer<Tuple<XYZ, CurveAndSegmentInfo>>
    {
        private XYZ_ByDirectionComparer _xyzComparer;
        private Arc arc;
        private XYZ arcStartPoint;
        private Plane arcPlane;

        public TupleXYZCurveAndSegmentInfoByArcComparer(Arc arc, XYZ direction, Document doc)
        {
            this.arc = arc;
            if (arc != null)
            {
                // The start point and the plane are prepared only for a non-null arc.
                arcStartPoint = arc.Evaluate(0, false);
                arcPlane = CurveUtils.GetArcPlane(arc);
            }
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }
        

        public int Compare(Tuple<XYZ, CurveAndSegmentInfo> x, Tuple<XYZ, CurveAndSegmentInfo> y)
        {
            try
            {
                XYZ x1 = ProjectionUtils.PointProjectionOnPlane(arcPlane, x.Item1);
                XYZ y1 = ProjectionUtils.PointProjectionOnPlane(arcPlane, y.Item1);

                // Raw parameters turn the points into positions along the arc. For example, raw
                // values of 0.2 and 1.1 give -1, so x sorts before y.
                double raw1 = CurveUtils.GetRawParameterByPoint(arc, x1);
                double raw2 = CurveUtils.GetRawParameterByPoint(arc, y1);
                // Parameters that are equal within the tolerance of DoubleUtilities count as the
                // same position and return 0.
                if (DoubleUtilities.IsDoublesEqual(raw1, raw2))
                {
                    return 0;
                }
                else if (raw1 > raw2)
                {
                    return 1;
                }
                return -1;
            }
            catch
            {

            }
            // This return is reached only when an exception was caught, and it treats the pair as
            // equal.
            return 0;
        }

    }
}
