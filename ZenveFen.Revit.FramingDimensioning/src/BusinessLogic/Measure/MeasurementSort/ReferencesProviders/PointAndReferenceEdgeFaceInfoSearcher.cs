using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.ReferencesProviders
{
    /// <summary>
    /// Looks up a beam's edge end point references: those on a plane, the outermost along a
    /// measure direction, and those that nothing hides from a side.
    /// </summary>
    public class PointAndReferenceEdgeFaceInfoSearcher
    {
        private const double Tolerance = 1e-6;

        private readonly List<PointAndReferenceEdgeFaceInfo> _references;

        public PointAndReferenceEdgeFaceInfoSearcher(DocumentContainer docH, IEnumerable<PointAndReferenceEdgeFaceInfo> references)
        {
            _references = references?.Where(r => r?.PointReference != null).ToList() ?? new List<PointAndReferenceEdgeFaceInfo>();
        }

        /// <summary>
        /// The references of the edges that lie on the plane.
        /// </summary>
        public List<PointAndReferenceEdgeFaceInfo> FindEdgesOnPlane(Plane plane)
        {
            return _references.Where(r => r.E != null && IsOnPlane(r.E.AsCurve().GetEndPoint(0), plane) && IsOnPlane(r.E.AsCurve().GetEndPoint(1), plane)).ToList();
        }

        /// <summary>
        /// The first and the last reference along the direction; of those at one place, the one
        /// farthest out along the side's normal. One when all lie at one place, none when there
        /// are no references.
        /// </summary>
        public List<PointAndReferenceEdgeFaceInfo> FindFarestReferences(XYZ direction, XYZ sideNormal)
        {
            var result = new List<PointAndReferenceEdgeFaceInfo>();
            if (_references.Any())
            {
                var first = Outermost(_references, direction.Negate(), sideNormal);
                var last = Outermost(_references, direction, sideNormal);
                result.Add(first);
                if ((last.Point - first.Point).DotProduct(direction) > Tolerance)
                {
                    result.Add(last);
                }
            }
            return result;
        }

        /// <summary>
        /// The candidates that no other reference hides from the side: none of the others lies at
        /// the same place along the direction and farther out along the side's normal. With
        /// farestOnly, only the first and the last of them along the direction.
        /// </summary>
        public List<PointAndReferenceEdgeFaceInfo> FindNonIterferingReferences(
            XYZ direction,
            XYZ sideNormal,
            List<PointAndReferenceEdgeFaceInfo> candidates,
            List<PointAndReferenceEdgeFaceInfo> others,
            bool farestOnly)
        {
            var result = candidates.Where(c => !others.Any(o =>
                Math.Abs((o.Point - c.Point).DotProduct(direction)) < Tolerance &&
                (o.Point - c.Point).DotProduct(sideNormal) > Tolerance)).ToList();
            if (farestOnly && result.Count > 2)
            {
                result = new List<PointAndReferenceEdgeFaceInfo>
                {
                    result.OrderBy(r => r.Point.DotProduct(direction)).First(),
                    result.OrderBy(r => r.Point.DotProduct(direction)).Last()
                };
            }
            return result;
        }

        private static PointAndReferenceEdgeFaceInfo Outermost(List<PointAndReferenceEdgeFaceInfo> references, XYZ direction, XYZ sideNormal)
        {
            double farthest = references.Max(r => r.Point.DotProduct(direction));
            return references.Where(r => farthest - r.Point.DotProduct(direction) < Tolerance)
                .OrderByDescending(r => r.Point.DotProduct(sideNormal))
                .First();
        }

        private static bool IsOnPlane(XYZ point, Plane plane) => Math.Abs((point - plane.Origin).DotProduct(plane.Normal)) < Tolerance;
    }
}
