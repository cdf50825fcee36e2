using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Extensions
{
    public static class CurveExtensions
    {
        /// <summary>The angle that the arc sweeps, from its start to its end parameter.</summary>
        public static double GetArcAngle(this Arc arc) => arc.GetEndParameter(1) - arc.GetEndParameter(0);

        /// <summary>
        /// The curves each turned round; with reverseOrder, in the opposite order too (so a loop
        /// runs the other way).
        /// </summary>
        public static List<Curve> RevereseCurves(this List<Curve> curves, bool reverseOrder)
        {
            List<Curve> reversed = curves.Select(c => c.CreateReversed()).ToList();
            if (reverseOrder)
            {
                reversed.Reverse();
            }
            return reversed;
        }

        /// <summary>The loop's curves, in order.</summary>
        public static List<Curve> ConvertToList(this CurveLoop loop) => loop.ToList();

        /// <summary>
        /// True when the curve lies on the other one: both of its ends and its middle are on it within
        /// the tolerance.
        /// </summary>
        public static bool IsOnCurve(this Curve curve, Curve other, double tolerance)
        {
            return other.IsOnCurve(curve.GetEndPoint(0), tolerance)
                   && other.IsOnCurve(curve.GetEndPoint(1), tolerance)
                   && other.IsOnCurve(curve.Evaluate(0.5, true), tolerance);
        }

        public static XYZ EndPoint(this Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }

        /// <summary>
        /// The point halfway along the curve.
        /// </summary>
        public static XYZ MiddlePoint(this Curve curve)
        {
            return curve.Evaluate(0.5, true);
        }

        /// <summary>
        /// True when the curves are the same; with anyDirection also when one runs the other way.
        /// </summary>
        public static bool AreEqual(this Curve curve, Curve other, bool anyDirection = false)
        {
            return anyDirection ? curve.IsCurvesEqualAnyDirection(other) : curve.IsCurvesEqual(other);
        }

        /// <summary>True when the loops hold the same curves (in any order, each either way round).</summary>
        public static bool AreEqual(this List<Curve> loop, List<Curve> other)
        {
            return loop != null && other != null && loop.Count == other.Count
                && loop.All(c => c.IsCurvesEqualAnyDirection(other)) && other.All(o => o.IsCurvesEqualAnyDirection(loop));
        }

        public static Curve ProjectionOnPlane(this Curve curve, Plane plane)
        {
            return curve.CurveProjectionOnPlane(plane);
        }

        /// <summary>
        /// The curves with each run of lines that lie on one line and meet end to end joined into
        /// a single line, in the order of the list; other curves stay as they are.
        /// </summary>
        public static List<Curve> ConnectConnectedParallelCurves(this List<Curve> curves)
        {
            List<Curve> result = new List<Curve>(curves);
            bool joined = true;
            while (joined)
            {
                joined = false;
                for (int i = 0; i < result.Count && !joined; i++)
                {
                    for (int j = i + 1; j < result.Count && !joined; j++)
                    {
                        Line line = JoinCollinear(result[i] as Line, result[j] as Line);
                        if (line != null)
                        {
                            result[i] = line;
                            result.RemoveAt(j);
                            joined = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>Draws the curve into the document as DrawUtils.DrawCurve does.</summary>
        public static void DrawCurve(this Curve curve, Document doc)
        {
            DrawUtils.DrawCurve(doc, curve);
        }

        /// <summary>Draws each of the curves into the document, as DrawUtils.DrawCurveArray does.</summary>
        public static void DrawProfile(this List<Curve> curves, Document doc)
        {
            DrawUtils.DrawCurveArray(doc, curves);
        }

        /// <summary>
        /// The curves ordered by how far their middles lie along the direction (farthest first
        /// with descending).
        /// </summary>
        public static List<Curve> OrderCurvesByDirection(this List<Curve> curves, XYZ direction, bool descending)
        {
            return descending
                ? curves.OrderByDescending(c => c.MiddlePoint().DotProduct(direction)).ToList()
                : curves.OrderBy(c => c.MiddlePoint().DotProduct(direction)).ToList();
        }

        private static Line JoinCollinear(Line first, Line second)
        {
            if (first == null || second == null || !first.IsBound || !second.IsBound ||
                !first.Direction.CrossProduct(second.Direction).IsZeroLength())
            {
                return null;
            }
            XYZ[] ends = { first.GetEndPoint(0), first.GetEndPoint(1), second.GetEndPoint(0), second.GetEndPoint(1) };
            for (int a = 0; a < 2; a++)
            {
                for (int b = 2; b < 4; b++)
                {
                    if (ends[a].IsAlmostEqualTo(ends[b]))
                    {
                        return Line.CreateBound(ends[1 - a], ends[5 - b]);
                    }
                }
            }
            return null;
        }
    }
}
