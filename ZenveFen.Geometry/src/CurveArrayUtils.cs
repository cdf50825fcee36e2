using Autodesk.Revit.DB;

using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Geometry
{
    public static class CurveArrayUtils
    {
        public static List<Curve> ConnectecConnectedParallelCurves(List<Curve> curves)
        {
            return Extensions.CurveExtensions.ConnectConnectedParallelCurves(curves);
        }

        /// <summary>
        /// The curves ordered along the direction; curves at the same place, the shorter first
        /// unless shortCurvesFirst is false.
        /// </summary>
        public static List<Curve> OrderCurvesByDirection(List<Curve> curves, XYZ direction, bool descending = false, bool shortCurvesFirst = true)
        {
            var ordered = descending
                ? curves.OrderByDescending(c => System.Math.Round(Extensions.CurveExtensions.MiddlePoint(c).DotProduct(direction), 6))
                : curves.OrderBy(c => System.Math.Round(Extensions.CurveExtensions.MiddlePoint(c).DotProduct(direction), 6));
            return (shortCurvesFirst ? ordered.ThenBy(c => c.Length) : ordered.ThenByDescending(c => c.Length)).ToList();
        }

        public static List<Curve> ToList(this CurveArray curveArray)
        {
            var curves = new List<Curve>();
            foreach (Curve curve in curveArray)
            {
                curves.Add(curve);
            }
            return curves;
        }

        /// <summary>The curves of the curve array, in their order.</summary>
        public static List<Curve> ConvertCurveArrayToList(this CurveArray curveArray)
        {
            return curveArray.ToList();
        }

        /// <summary>The curves in a curve array, in their order.</summary>
        public static CurveArray GetCurveArray(this IEnumerable<Curve> curves)
        {
            var curveArray = new CurveArray();
            foreach (Curve curve in curves)
            {
                curveArray.Append(curve);
            }
            return curveArray;
        }

        /// <summary>The curves in a curve array, in their order.</summary>
        public static CurveArray ConvertToArray(this List<Curve> curves)
        {
            return GetCurveArray(curves);
        }
    }
}
