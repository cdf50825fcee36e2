using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace ZenveFen.Geometry
{
    public static class CurveArrayUtils
    {
        public static List<Curve> ConnectecConnectedParallelCurves(List<Curve> curves)
        {
            return Extensions.CurveExtensions.ConnectConnectedParallelCurves(curves);
        }

        public static List<Curve> OrderCurvesByDirection(List<Curve> curves, XYZ direction, bool descending)
        {
            return Extensions.CurveExtensions.OrderCurvesByDirection(curves, direction, descending);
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
