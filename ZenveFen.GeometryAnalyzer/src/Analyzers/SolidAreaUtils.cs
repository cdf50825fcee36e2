using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// The front of a solid as a frame sees it.
    /// </summary>
    public static class SolidAreaUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The planar face of the solid that faces along the frame's normal (of several, the largest
        /// when largestFace is set, else the first), and its size on the frame: its height along
        /// bottom-to-top and its width along left-to-right. No face gives null and zero sizes.
        /// </summary>
        public static void GetSolidFrontFaceAndLengthAndWidth(Solid solid, FrameVectorBase frameVectors, out PlanarFace face, out double height, out double width, bool largestFace)
        {
            IEnumerable<PlanarFace> fronts = solid.Faces.OfType<PlanarFace>().Where(x => x.FaceNormal.IsAlmostEqualTo(frameVectors.Normal, Tolerance));
            face = largestFace ? fronts.OrderByDescending(x => x.Area).FirstOrDefault() : fronts.FirstOrDefault();
            height = 0;
            width = 0;
            if (face == null)
            {
                return;
            }
            List<XYZ> points = face.EdgeLoops.Cast<EdgeArray>().SelectMany(loop => loop.Cast<Edge>()).SelectMany(edge => edge.Tessellate()).ToList();
            height = Extent(points, frameVectors.BottomToTop);
            width = Extent(points, frameVectors.LeftToRight);
        }

        private static double Extent(List<XYZ> points, XYZ direction)
        {
            List<double> along = points.Select(x => x.DotProduct(direction)).ToList();
            return along.Max() - along.Min();
        }
    }
}
