using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Areas of figures given by their points.
    /// </summary>
    public static class AreaCalculator
    {
        /// <summary>
        /// The area of a closed polygon whose points lie in one plane, in any position in space.
        /// </summary>
        public static class PolygonIn3DPlaneAreaCalculator
        {
            /// <summary>Half the length of the sum of the cross products of the consecutive points (the last joins the first).</summary>
            public static double GetPolygonArea(IList<XYZ> points)
            {
                XYZ sum = XYZ.Zero;
                for (int i = 0; i < points.Count; i++)
                {
                    sum = sum.Add(points[i].CrossProduct(points[(i + 1) % points.Count]));
                }
                return sum.GetLength() / 2;
            }
        }
    }
}
