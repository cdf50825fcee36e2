using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers
{
    /// <summary>
    /// Sorts an element's faces onto its bounding planes: a face belongs to a plane when it faces
    /// the same way and lies in it.
    /// </summary>
    public class BoundingFacesParser
    {
        private const double Tolerance = 1e-6;

        private static readonly CutPosition[] Positions =
            { CutPosition.Left, CutPosition.Right, CutPosition.Top, CutPosition.Bottom, CutPosition.Front, CutPosition.Back };

        public BoundingFaces Parse(List<FaceInfo> faces, BoundingPlanes bp)
        {
            var result = new BoundingFaces();
            foreach (CutPosition position in Positions)
            {
                Plane plane = bp?.GetBoundingPlaneByPosition(position);
                if (plane == null)
                {
                    continue;
                }
                result.FacesByPosition[position] = faces.Where(fi => fi.N.IsAlmostEqualTo(plane.Normal) &&
                    System.Math.Abs((fi.T.OfPoint(fi.F.Origin) - plane.Origin).DotProduct(plane.Normal)) < Tolerance).ToList();
            }
            return result;
        }
    }
}
