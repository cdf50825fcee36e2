/*
 * Computes the area of a closed polygon given as curves. It tessellates the curves into points and
 * measures the planar polygon they form in 3D; any failure yields 0.
 */
using ZenveFen.Geometry;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    /// <summary>
    /// Calculates area of the polygon.
    /// </summary>
    public class PolygonAreaCalculator : ICalculator
    {
        private readonly List<Curve> _polygonCurves;

        /// <summary>
        /// Curve order matters: the tessellated points are taken in sequence as the polygon's
        /// vertices, so the curves must run end to end.
        /// </summary>
        public PolygonAreaCalculator(List<Curve> polygonCurves)
        {
            _polygonCurves = polygonCurves;
        }

        public double Calculate()
        {
            try
            {
                var points = CurveUtils.TessellatePointsOfCurves(_polygonCurves);
                return AreaCalculator.PolygonIn3DPlaneAreaCalculator.GetPolygonArea(points);
            }
            catch
            {
                //just safety
            }

            return 0;
        }
    }

}
