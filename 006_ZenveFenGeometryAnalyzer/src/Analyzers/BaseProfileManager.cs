using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Reads profiles from faces: the outline is the face's outer loop, the loop that encloses the
    /// largest area; every other loop of the face is an inner loop (an opening).
    /// </summary>
    public class BaseProfileManager
    {
        /// <summary>
        /// Whether the tools may roll a sub-transaction back instead of regenerating the document
        /// when they read a profile; the framing start-up turns it on.
        /// </summary>
        public static bool OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK;

        public static CurveArray CalculateProfileFromFace(PlanarFace face)
        {
            var loops = face.GetEdgesAsCurveLoops();
            var profile = new CurveArray();
            foreach (var curve in GetOuterLoop(loops, face.FaceNormal))
            {
                profile.Append(curve);
            }
            return profile;
        }

        public static List<List<Curve>> CalculateInnerLoopsFromFace(PlanarFace face)
        {
            var loops = face.GetEdgesAsCurveLoops();
            var outerLoop = GetOuterLoop(loops, face.FaceNormal);
            return loops.Where(loop => loop != outerLoop).Select(loop => loop.ToList()).ToList();
        }

        private static CurveLoop GetOuterLoop(IList<CurveLoop> loops, XYZ normal)
        {
            return loops.OrderByDescending(loop => GetLoopArea(loop, normal)).First();
        }

        /// <summary>
        /// Area enclosed by the polygon of the curves' start points, in the plane of the normal.
        /// </summary>
        private static double GetLoopArea(CurveLoop loop, XYZ normal)
        {
            var points = loop.Select(curve => curve.GetEndPoint(0)).ToList();
            double doubleArea = 0;
            for (int i = 0; i < points.Count; i++)
            {
                doubleArea += points[i].CrossProduct(points[(i + 1) % points.Count]).DotProduct(normal);
            }
            return Math.Abs(doubleArea) / 2;
        }
    }
}
