using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    /// <summary>
    /// Collects the cuts left in a beam's own solid: its faces that lie on none of its side planes
    /// (its ends are its end cuts, square ones too), grouped into one possible cut for each set of such faces joined by their edges.
    /// </summary>
    public class CutsPrecollector : ICutsPrecollector
    {
        private const double Tolerance = 1e-6;

        private readonly bool _anyElement;

        public CutsPrecollector(DocumentContainer docH)
        {
        }

        /// <summary>With anyElement, the bounding planes of any parsed element (a part's too, its end planes included) bound it; else only its side planes do (a beam's ends are its end cuts).</summary>
        public CutsPrecollector(DocumentContainer docH, bool anyElement)
        {
            _anyElement = anyElement;
        }

        public List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement, List<FaceInfo> allFacesCur)
        {
            BoundingPlanes bp = parsedElement?.BP;
            var bounding = (_anyElement ? new List<Plane> { bp?.Left, bp?.Right } : new List<Plane>()).Concat(bp?.SidePlanes ?? new List<Plane>()).Where(p => p != null).ToList();
            List<FaceInfo> cutFaces = (allFacesCur ?? new List<FaceInfo>()).Where(f => !bounding.Any(p => LiesOn(f, p))).ToList();

            var cuts = new List<CutInfo>();
            var left = new List<FaceInfo>(cutFaces);
            while (left.Count > 0)
            {
                // The faces joined to the first one left, edge by edge.
                var group = new List<FaceInfo> { left[0] };
                left.RemoveAt(0);
                for (int i = 0; i < group.Count; i++)
                {
                    List<FaceInfo> joined = left.Where(f => ShareAnEdge(group[i], f)).ToList();
                    group.AddRange(joined);
                    left.RemoveAll(joined.Contains);
                }
                cuts.Add(new CutInfo { AllFaces = group, HostSolidData = parsedElement });
            }
            return cuts;
        }

        private static bool LiesOn(FaceInfo face, Plane plane) =>
            face.N.IsAlmostEqualTo(plane.Normal) && Math.Abs((face.T.OfPoint(face.F.Origin) - plane.Origin).DotProduct(plane.Normal)) < Tolerance;

        private static bool ShareAnEdge(FaceInfo a, FaceInfo b)
        {
            List<XYZ[]> edgesOfB = Edges(b).ToList();
            return Edges(a).Any(ea => edgesOfB.Any(eb =>
                (ea[0].IsAlmostEqualTo(eb[0]) && ea[1].IsAlmostEqualTo(eb[1])) ||
                (ea[0].IsAlmostEqualTo(eb[1]) && ea[1].IsAlmostEqualTo(eb[0]))));
        }

        private static IEnumerable<XYZ[]> Edges(FaceInfo face) =>
            face.F.EdgeLoops.Cast<EdgeArray>().SelectMany(loop => loop.Cast<Edge>())
                .Select(edge => new[] { face.T.OfPoint(edge.AsCurve().GetEndPoint(0)), face.T.OfPoint(edge.AsCurve().GetEndPoint(1)) });
    }
}
