using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors
{
    /// <summary>
    /// Marks on a beam the details (structural connections) hosted on it: each at the side plane
    /// nearest the detail's point, with a line across the beam's length and one along it through
    /// that point, each as wide or as long as the side, and the outline that the detail's box spans
    /// along the beam across the side (its two edges across the beam, as the exporters measure a
    /// mark by). A detail's marking has no member (Beam): it is of the type that the Hundegger writer
    /// writes without one, by the detail's part number (StudPosition).
    /// </summary>
    public class MarkingInfoCollectorByHostedDetailItem : IMarkingInfoCollector
    {
        public List<MarkingInfo> CalculateBeamMarkings(IParsedBeam beam)
        {
            var result = new List<MarkingInfo>();
            if (beam?.Doc == null || beam.BP?.Left == null || beam.BP.Right == null)
            {
                return result;
            }
            foreach (FamilyInstance detail in new FilteredElementCollector(beam.Doc).OfCategory(BuiltInCategory.OST_StructConnections)
                         .WhereElementIsNotElementType().OfType<FamilyInstance>().Where(d => d.Host?.Id == beam.E.Id))
            {
                XYZ point = (detail.Location as LocationPoint)?.Point;
                Plane side = point == null ? null : beam.BP.SidePlanes.OrderBy(p => System.Math.Abs((point - p.Origin).DotProduct(p.Normal))).FirstOrDefault();
                if (side == null)
                {
                    continue;
                }
                XYZ onSide = point - side.Normal * (point - side.Origin).DotProduct(side.Normal);
                beam.BP.FindLeftRightSidePlanesForCutPossition(side, out Plane left, out Plane right);
                XYZ axis = beam.BP.Right.Normal;
                Curve along = Line.CreateBound(onSide - axis * (onSide - beam.BP.Left.Origin).DotProduct(axis),
                    onSide + axis * (beam.BP.Right.Origin - onSide).DotProduct(axis));
                Curve across = left == null || right == null ? null
                    : Line.CreateBound(onSide + left.Normal * (left.Origin - onSide).DotProduct(left.Normal),
                        onSide + right.Normal * (right.Origin - onSide).DotProduct(right.Normal));
                BoundingBoxXYZ box = detail.get_BoundingBox(null);
                List<double> reach = box == null ? new List<double>() : CutByDetailsOnBeamCollector.Corners(box).Select(c => (c - onSide).DotProduct(axis)).ToList();
                List<Curve> edges = across == null || reach.Count == 0 ? new List<Curve>()
                    : new[] { reach.Min(), reach.Max() }.Select(d => across.CreateTransformed(Transform.CreateTranslation(axis * d))).ToList();
                List<XYZ> ring = edges.Count == 2 ? new List<XYZ> { edges[0].GetEndPoint(0), edges[0].GetEndPoint(1), edges[1].GetEndPoint(1), edges[1].GetEndPoint(0) } : null;
                result.Add(new MarkingInfo
                {
                    MarkingDetailElement = detail,
                    Position = beam.BP.FindPositionByNormal(side.Normal),
                    IsOnBounding = true,
                    MarkType = MarkingInfoType.StudPosition,
                    Loop = ring == null ? new List<Curve>() : Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(ring[i], ring[(i + 1) % 4])).ToList(),
                    CenterParallelCurve = along,
                    CenterCurvePerpedicularToLc = across,
                    PerpedicularCurvesToLc = across == null ? new List<Curve>() : new List<Curve> { across },
                    PerpedicularCurvesToLcFullWidth = across == null ? new List<Curve>() : new List<Curve> { across }
                });
            }
            return result;
        }
    }
}
