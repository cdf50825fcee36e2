using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile
{
    public static class ProfileCurveModelOffseter
    {
        /// <summary>
        /// Moves the sides of the profile outwards, in place, by the offsets (a negative offset moves
        /// a side inwards): the bottom down, the top up, the left side left, the right side right.
        /// The outer ends of the bottom and top lines follow the sides, and the ends of the side lines
        /// follow the bottom and top, so that the corners stay joined.
        /// </summary>
        public static void OffsetProfileCurveModel(ProfileCurveModel profile, OpeningOffsets offsets, FrameVectors frameVectors)
        {
            XYZ leftToRight = frameVectors.LeftToRight;
            XYZ bottomToTop = frameVectors.BottomToTop;
            XYZ left = -leftToRight * offsets.LeftOffset;
            XYZ right = leftToRight * offsets.RightOffset;
            XYZ bottom = -bottomToTop * offsets.BottomOffset;
            XYZ top = bottomToTop * offsets.TopOffset;

            profile.BottomCurves = Offset(profile.BottomCurves, bottom, leftToRight, left, right);
            profile.TopCurves = Offset(profile.TopCurves, top, leftToRight, left, right);
            profile.LeftSideCurves = Offset(profile.LeftSideCurves, left, bottomToTop, bottom, top);
            profile.RightSideCurves = Offset(profile.RightSideCurves, right, bottomToTop, bottom, top);
        }

        /// <summary>
        /// The curves moved by move; of lines, the end lying first along the direction also moved by
        /// lowEndMove and the end lying last by highEndMove.
        /// </summary>
        private static List<Curve> Offset(List<Curve> curves, XYZ move, XYZ along, XYZ lowEndMove, XYZ highEndMove)
        {
            if (curves == null || curves.Count == 0)
                return curves;
            List<XYZ> ends = curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
            double low = ends.Min(p => p.DotProduct(along));
            double high = ends.Max(p => p.DotProduct(along));
            XYZ MoveEnd(XYZ p) => p + move
                + (System.Math.Abs(p.DotProduct(along) - low) < 1e-9 ? lowEndMove : XYZ.Zero)
                + (System.Math.Abs(p.DotProduct(along) - high) < 1e-9 ? highEndMove : XYZ.Zero);
            return curves.Select(curve => curve is Line
                ? Line.CreateBound(MoveEnd(curve.GetEndPoint(0)), MoveEnd(curve.GetEndPoint(1)))
                : curve.CreateTransformed(Transform.CreateTranslation(move))).ToList();
        }
    }
}
