using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.DataClasses;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Splits a closed profile (in the frame's plane) into its bottom, left side, right side and
    /// top: the sides are the upright lines at the profile's left and right ends; between them the
    /// loop runs twice from the left end to the right one, the higher run being the top.
    /// </summary>
    public static class ProfileCurveModelAnalyzer
    {
        private const double Tolerance = 1e-6;

        /// <param name="profile">The closed loop of the profile.</param>
        /// <param name="uncutProfile">The profile before openings cut it, whose bottom and top
        /// become the model's uncut ones; null when nothing cut it.</param>
        /// <param name="leftToRight">The frame's direction from its left end to its right.</param>
        /// <param name="bottomToTop">The frame's direction up.</param>
        /// <param name="orderCurvesIntoLoop">The curves may come in any order and either way
        /// round: join them one after another into the loop first.</param>
        public static ProfileCurveModel GetProfileCurveModel(CurveArray profile, CurveArray uncutProfile, XYZ leftToRight, XYZ bottomToTop, bool orderCurvesIntoLoop = false)
        {
            var model = GetProfileCurveModel(ToList(profile), leftToRight, bottomToTop, orderCurvesIntoLoop);
            if (uncutProfile != null && model != null)
            {
                var uncut = GetProfileCurveModel(ToList(uncutProfile), leftToRight, bottomToTop, orderCurvesIntoLoop);
                model.BottomCurvesUnCut = uncut?.BottomCurves;
                model.TopCurvesUnCut = uncut?.TopCurves;
            }

            return model;
        }

        private static List<Curve> ToList(CurveArray curves)
        {
            var result = new List<Curve>();
            if (curves != null)
            {
                foreach (Curve curve in curves)
                {
                    result.Add(curve);
                }
            }

            return result;
        }

        private static ProfileCurveModel GetProfileCurveModel(List<Curve> curves, XYZ leftToRight, XYZ bottomToTop, bool orderCurvesIntoLoop)
        {
            if (curves.Count == 0)
            {
                return null;
            }

            leftToRight = leftToRight.Normalize();
            bottomToTop = bottomToTop.Normalize();
            var loop = orderCurvesIntoLoop
                ? new ProfileCurveModel(curves, null, null, null).GetAllCurvesInContiniousManerLikeInCurveArray()
                : curves;
            int count = loop.Count;
            double minAlong = loop.Min(c => Math.Min(c.GetEndPoint(0).DotProduct(leftToRight), c.GetEndPoint(1).DotProduct(leftToRight)));
            double maxAlong = loop.Max(c => Math.Max(c.GetEndPoint(0).DotProduct(leftToRight), c.GetEndPoint(1).DotProduct(leftToRight)));

            var left = Enumerable.Range(0, count).Where(i => IsUprightAt(loop[i], leftToRight, minAlong)).ToList();
            var right = Enumerable.Range(0, count).Where(i => IsUprightAt(loop[i], leftToRight, maxAlong)).ToList();
            GetAnchor(loop, left, leftToRight, true, out int leftFirst, out int leftLast);
            GetAnchor(loop, right, leftToRight, false, out int rightFirst, out int rightLast);

            var chainA = Run(loop, leftLast, rightFirst);
            var chainB = Run(loop, rightLast, leftFirst);
            double levelA = chainA.Count == 0 ? double.MinValue : chainA.Average(c => c.Evaluate(0.5, true).DotProduct(bottomToTop));
            double levelB = chainB.Count == 0 ? double.MinValue : chainB.Average(c => c.Evaluate(0.5, true).DotProduct(bottomToTop));
            var top = levelA >= levelB ? chainA : chainB;
            var bottom = levelA >= levelB ? chainB : chainA;

            return new ProfileCurveModel(
                Oriented(bottom, leftToRight),
                Oriented(left.Select(i => loop[i]).ToList(), bottomToTop),
                Oriented(right.Select(i => loop[i]).ToList(), bottomToTop),
                Oriented(top, leftToRight));
        }

        /// <summary>A line standing square to leftToRight, lying at that place along it.</summary>
        private static bool IsUprightAt(Curve curve, XYZ leftToRight, double along)
        {
            return curve is Line
                   && Math.Abs(curve.GetEndPoint(0).DotProduct(leftToRight) - along) < Tolerance
                   && Math.Abs(curve.GetEndPoint(1).DotProduct(leftToRight) - along) < Tolerance;
        }

        /// <summary>
        /// Where the runs between the two ends stop and start: at the end's side lines (the first
        /// and last of them round the loop), or, with none, at the loop's corner farthest that way.
        /// firstIndex is the curve before which a run ends; lastIndex the curve after which one starts.
        /// </summary>
        private static void GetAnchor(List<Curve> loop, List<int> sides, XYZ leftToRight, bool isLeft, out int firstIndex, out int lastIndex)
        {
            int count = loop.Count;
            if (sides.Count > 0)
            {
                // the side lines stand one after another round the loop; find where that block begins
                int first = sides.FirstOrDefault(i => !sides.Contains((i - 1 + count) % count));
                if (!sides.Contains(first) || sides.Count == count)
                {
                    first = sides[0];
                }

                int last = first;
                while (sides.Contains((last + 1) % count) && (last + 1) % count != first)
                {
                    last = (last + 1) % count;
                }

                firstIndex = first;
                lastIndex = last;
                return;
            }

            // the corner (start of curve k) farthest to that end
            int corner = Enumerable.Range(0, count)
                .OrderBy(i => (isLeft ? 1 : -1) * loop[i].GetEndPoint(0).DotProduct(leftToRight))
                .First();
            firstIndex = corner;
            lastIndex = (corner - 1 + count) % count;
        }

        /// <summary>The curves after index from round the loop up to the one before index to.</summary>
        private static List<Curve> Run(List<Curve> loop, int from, int to)
        {
            var run = new List<Curve>();
            int count = loop.Count;
            for (int i = (from + 1) % count; i != to; i = (i + 1) % count)
            {
                run.Add(loop[i]);
                if (run.Count > count)
                {
                    break;
                }
            }

            return run;
        }

        /// <summary>The curves each running along the direction, in order along it.</summary>
        private static List<Curve> Oriented(List<Curve> curves, XYZ direction)
        {
            return curves
                .Select(c => c.GetEndPoint(1).DotProduct(direction) < c.GetEndPoint(0).DotProduct(direction) - Tolerance ? c.CreateReversed() : c)
                .OrderBy(c => c.Evaluate(0.5, true).DotProduct(direction))
                .ToList();
        }
    }
}
