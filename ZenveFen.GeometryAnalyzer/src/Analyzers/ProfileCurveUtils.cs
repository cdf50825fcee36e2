using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;

namespace ZenveFen.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Splits a face's outline into the bottom, left side, right side and top curves of a profile
    /// model, read along the frame's left-to-right and bottom-to-top axes.
    /// </summary>
    public static class ProfileCurveUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The outline is split at its leftmost and rightmost extent: a vertical line lying on that
        /// extent is a side curve; where there is none, the outline is split at the extreme point.
        /// Of the curves between the two sides, those that the loop passes along its bottom are bottom
        /// curves, the others top curves. Bottom and top curves are ordered from left to right, side
        /// curves from bottom to top. With <paramref name="orientCurves"/> each curve is also turned
        /// to run that way; without it the curves keep the direction they have on the face.
        /// </summary>
        public static ProfileCurveModel GetFaceProfileModel(PlanarFace face, XYZ leftToRight, XYZ bottomToTop, bool orientCurves = false)
        {
            return GetFaceProfileModel(BaseProfileManager.CalculateProfileFromFace(face), leftToRight, bottomToTop, orientCurves);
        }

        /// <summary>As the face's model; the face's outline is also given back.</summary>
        public static ProfileCurveModel GetFaceProfileModel(PlanarFace face, XYZ leftToRight, XYZ bottomToTop, out CurveArray profile, bool orientCurves = false)
        {
            profile = BaseProfileManager.CalculateProfileFromFace(face);
            return GetFaceProfileModel(profile, leftToRight, bottomToTop, orientCurves);
        }

        /// <summary>The model of a closed outline given as its curves in loop order; see the face's model.</summary>
        public static ProfileCurveModel GetFaceProfileModel(CurveArray profile, XYZ leftToRight, XYZ bottomToTop, bool orientCurves = false)
        {
            var curves = profile.ToList();
            var count = curves.Count;
            var starts = curves.Select(c => c.GetEndPoint(0)).ToList();
            var minU = starts.Min(p => p.DotProduct(leftToRight));
            var maxU = starts.Max(p => p.DotProduct(leftToRight));

            var left = new List<Curve>();
            var right = new List<Curve>();
            var isSide = new bool[count];
            var breaksBefore = new bool[count];
            for (int i = 0; i < count; i++)
            {
                if (!IsAlong(curves[i], bottomToTop, leftToRight))
                    continue;
                var u = starts[i].DotProduct(leftToRight);
                if (System.Math.Abs(u - minU) < Tolerance)
                    left.Add(curves[i]);
                else if (System.Math.Abs(u - maxU) < Tolerance)
                    right.Add(curves[i]);
                else
                    continue;
                isSide[i] = true;
                breaksBefore[i] = true;
                breaksBefore[(i + 1) % count] = true;
            }
            if (left.Count == 0)
                breaksBefore[IndexOfExtreme(starts, leftToRight, false)] = true;
            if (right.Count == 0)
                breaksBefore[IndexOfExtreme(starts, leftToRight, true)] = true;

            // Runs of curves between the breaks, in the loop's order, starting at a break so that no
            // run wraps around the end of the list.
            var runs = new List<List<Curve>>();
            var first = System.Array.IndexOf(breaksBefore, true);
            List<Curve> run = null;
            for (int k = 0; k < count; k++)
            {
                var i = (first + k) % count;
                if (breaksBefore[i])
                    run = null;
                if (isSide[i])
                    continue;
                if (run == null)
                {
                    run = new List<Curve>();
                    runs.Add(run);
                }
                run.Add(curves[i]);
            }

            // A counterclockwise loop (seen with left-to-right as X and bottom-to-top as Y) runs
            // rightwards along its bottom and leftwards along its top; a clockwise loop the other way.
            var isCounterClockwise = GetDoubleSignedArea(starts, leftToRight, bottomToTop) > 0;
            var bottomRuns = new List<List<Curve>>();
            var topRuns = new List<List<Curve>>();
            foreach (var r in runs)
            {
                var runsRightwards = r.Last().GetEndPoint(1).DotProduct(leftToRight) >= r.First().GetEndPoint(0).DotProduct(leftToRight);
                var ordered = runsRightwards ? r : Reverse(r, orientCurves);
                (runsRightwards == isCounterClockwise ? bottomRuns : topRuns).Add(ordered);
            }

            return new ProfileCurveModel(
                JoinFromLeft(bottomRuns, leftToRight),
                OrderUpwards(left, bottomToTop, orientCurves),
                OrderUpwards(right, bottomToTop, orientCurves),
                JoinFromLeft(topRuns, leftToRight));
        }

        /// <summary>
        /// The notches that open the bottom of the profile (a door cut into a sheet): each run of
        /// bottom curves that leaves the lowest bottom level and comes back to it, closed by a line
        /// along that level. Empty when there is no direction or no such notch.
        /// </summary>
        public static List<List<Curve>> CalculateDoorVirtualClosedLoops(ProfileCurveModel profile, XYZ bottomToTop)
        {
            var loops = new List<List<Curve>>();
            var bottom = profile?.BottomCurves;
            if (bottomToTop == null || bottom == null || bottom.Count == 0)
                return loops;
            var level = bottom.Min(c => LowestOf(c, bottomToTop));
            bool OnLevel(XYZ p) => System.Math.Abs(p.DotProduct(bottomToTop) - level) < Tolerance;
            // The curves are turned to run one after another, whichever way they run on the face.
            var chain = new List<Curve>();
            for (int i = 0; i < bottom.Count; i++)
            {
                var curve = bottom[i];
                var joint = i > 0 ? chain[i - 1].GetEndPoint(1) : null;
                var reverse = joint != null
                    ? curve.GetEndPoint(1).DistanceTo(joint) < curve.GetEndPoint(0).DistanceTo(joint)
                    : bottom.Count > 1 && Distance(curve.GetEndPoint(0), bottom[1]) < Distance(curve.GetEndPoint(1), bottom[1]);
                chain.Add(reverse ? curve.CreateReversed() : curve);
            }
            List<Curve> notch = null;
            foreach (var curve in chain)
            {
                XYZ start = curve.GetEndPoint(0), end = curve.GetEndPoint(1);
                if (notch == null && OnLevel(start) && !OnLevel(end))
                    notch = new List<Curve>();
                if (notch == null)
                    continue;
                notch.Add(curve);
                if (OnLevel(end))
                {
                    var foot = notch[0].GetEndPoint(0);
                    if (foot.DistanceTo(end) > Tolerance)
                    {
                        notch.Add(Line.CreateBound(end, foot));
                        loops.Add(notch);
                    }
                    notch = null;
                }
            }
            return loops;
        }

        private static double Distance(XYZ point, Curve curve)
        {
            return System.Math.Min(point.DistanceTo(curve.GetEndPoint(0)), point.DistanceTo(curve.GetEndPoint(1)));
        }

        private static bool IsAlong(Curve curve, XYZ direction, XYZ across)
        {
            if (!(curve is Line))
                return false;
            var vector = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            return System.Math.Abs(vector.DotProduct(across)) < Tolerance && System.Math.Abs(vector.DotProduct(direction)) > Tolerance;
        }

        private static int IndexOfExtreme(List<XYZ> points, XYZ direction, bool max)
        {
            var index = 0;
            for (int i = 1; i < points.Count; i++)
            {
                var d = points[i].DotProduct(direction) - points[index].DotProduct(direction);
                if (max ? d > 0 : d < 0)
                    index = i;
            }
            return index;
        }

        private static double GetDoubleSignedArea(List<XYZ> points, XYZ xAxis, XYZ yAxis)
        {
            double area = 0;
            for (int i = 0; i < points.Count; i++)
            {
                var a = points[i];
                var b = points[(i + 1) % points.Count];
                area += a.DotProduct(xAxis) * b.DotProduct(yAxis) - b.DotProduct(xAxis) * a.DotProduct(yAxis);
            }
            return area;
        }

        private static List<Curve> Reverse(List<Curve> curves, bool orientCurves)
        {
            var reversed = Enumerable.Reverse(curves);
            return (orientCurves ? reversed.Select(c => c.CreateReversed()) : reversed).ToList();
        }

        private static List<Curve> JoinFromLeft(List<List<Curve>> runs, XYZ leftToRight)
        {
            return runs.OrderBy(r => LowestOf(r.First(), leftToRight)).SelectMany(r => r).ToList();
        }

        private static List<Curve> OrderUpwards(List<Curve> sides, XYZ bottomToTop, bool orientCurves)
        {
            return sides.OrderBy(c => LowestOf(c, bottomToTop))
                .Select(c => orientCurves && (c.GetEndPoint(1) - c.GetEndPoint(0)).DotProduct(bottomToTop) < 0 ? c.CreateReversed() : c)
                .ToList();
        }

        private static double LowestOf(Curve curve, XYZ direction)
        {
            return System.Math.Min(curve.GetEndPoint(0).DotProduct(direction), curve.GetEndPoint(1).DotProduct(direction));
        }
    }
}
