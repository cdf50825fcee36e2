using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace ZenveFen.Geometry
{
    public static class CurveArrayUtils
    {
        public static List<Curve> ToList(this CurveArray curveArray)
        {
            var curves = new List<Curve>();
            foreach (Curve curve in curveArray)
            {
                curves.Add(curve);
            }
            return curves;
        }
    }
}
