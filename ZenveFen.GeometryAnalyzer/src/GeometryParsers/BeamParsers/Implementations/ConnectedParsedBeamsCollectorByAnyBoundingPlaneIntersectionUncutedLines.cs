using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// A beam meets another where an end of either's centre line (uncut, as its solid gives it)
    /// lies within the other's bounding planes, on them included: at the beam's Start when the
    /// meeting point lies on its Left plane, at its End on its Right plane, along it (None)
    /// elsewhere. With endsOnly only the meetings at the beam's ends are kept.
    /// </summary>
    public class ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines : IConnectedParsedBeamsCollector
    {
        private const double Tolerance = 0.001;

        private readonly bool _endsOnly;

        public ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(bool endsOnly = false)
        {
            _endsOnly = endsOnly;
        }

        public List<ConnectedBeamInfo> CollectConnectedBeams(IParsedBeam beam, List<IParsedBeam> beams)
        {
            var result = new List<ConnectedBeamInfo>();
            if (beam?.BP == null || beams == null)
            {
                return result;
            }
            foreach (IParsedBeam other in beams.Where(b => b?.BP != null && b.E?.UniqueId != beam.E?.UniqueId))
            {
                XYZ meeting = EndsOf(other).FirstOrDefault(p => beam.BP.IsPointInside(p, true, Tolerance))
                              ?? EndsOf(beam).FirstOrDefault(p => other.BP.IsPointInside(p, true, Tolerance));
                if (meeting == null)
                {
                    continue;
                }
                CutPosition position = OnPlane(meeting, beam.BP.Left) ? CutPosition.Start
                    : OnPlane(meeting, beam.BP.Right) ? CutPosition.End : CutPosition.None;
                if (!_endsOnly || position != CutPosition.None)
                {
                    result.Add(new ConnectedBeamInfo { Beam = other, Position = position });
                }
            }
            return result;
        }

        private static IEnumerable<XYZ> EndsOf(IParsedBeam beam)
        {
            Curve line = beam.LC_by_Solids;
            return new[] { line.GetEndPoint(0), line.GetEndPoint(1) };
        }

        private static bool OnPlane(XYZ point, Plane plane) =>
            plane != null && System.Math.Abs((point - plane.Origin).DotProduct(plane.Normal)) <= Tolerance;
    }
}
