using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Edges of faces as curves.
    /// </summary>
    public static class EdgeUtils
    {
        /// <summary>The straight edges as lines, placed by the transform when one is given.</summary>
        public static List<Line> GetEdgesAsLines(Document doc, List<Edge> edges, Transform transform)
        {
            var lines = new List<Line>();
            foreach (var edge in edges ?? new List<Edge>())
            {
                var curve = edge?.AsCurve();
                if (curve != null && transform != null)
                {
                    curve = curve.CreateTransformed(transform);
                }
                if (curve is Line line)
                {
                    lines.Add(line);
                }
            }
            return lines;
        }
    }
}
