/*
 * Computes marking outlines on a beam wherever a connected member ends against one of its sides.
 * For each connected member with bounding planes, and each side plane of the beam, it finds the
 * member centre-line end lying on that plane and inside the beam. It cuts the member's four side
 * planes with that plane into a quadrilateral and splits the edges into those across and along the
 * beam axis. Each hit is recorded as a MarkingInfo with the midlines.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors
{
    /// <summary>
    /// Marks on a beam where its connected members (ConnectedBeams) meet it along its side: on the
    /// side plane that the member's end lies on, the outline of the member's four side planes cut
    /// by that plane, its two edges across the beam's length, and its centre lines across and
    /// along the beam.
    /// </summary>
    public class MarkingInfoCollectorByBoundaryPlanes : IMarkingInfoCollector
    {
        /// <summary>
        /// One tolerance, in model units, used both for the distance to a plane and for the
        /// across-axis dot product.
        /// </summary>
        private const double Tolerance = 0.001;

        private readonly DocumentContainer _docH;

        public MarkingInfoCollectorByBoundaryPlanes(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<MarkingInfo> CalculateBeamMarkings(IParsedBeam beam)
        {
            var result = new List<MarkingInfo>();
            // Missing planes or connections give an empty list, never null.
            if (beam?.BP == null || beam.ConnectedBeams == null)
            {
                return result;
            }
            // The right plane's normal serves as the beam axis for classing outline edges.
            XYZ axis = beam.BP.Right.Normal;
            foreach (ConnectedBeamInfo connected in beam.ConnectedBeams.Where(c => c.Beam?.BP != null))
            {
                IParsedBeam member = connected.Beam;
                Curve memberLine = member.LC_by_Solids;
                foreach (Plane side in beam.BP.SidePlanes)
                {
                    // Gives the index of the first centre-line end lying on this side, or -1. For
                    // example, only end 1 within 0.001 of the plane gives 1. The end must also be
                    // inside the beam, so a member ending on the plane's extension beyond the beam
                    // makes no mark.
                    int end = Enumerable.Range(0, 2).Where(i => OnPlane(memberLine.GetEndPoint(i), side)).DefaultIfEmpty(-1).First();
                    if (end < 0 || !beam.BP.IsPointInside(memberLine.GetEndPoint(end), true, Tolerance))
                    {
                        continue;
                    }
                    // Null when a member plane is missing or three planes do not meet in a single
                    // point.
                    List<XYZ> corners = Outline(member.BP, side);
                    if (corners == null)
                    {
                        continue;
                    }
                    // The corners are consecutive, so joining each to the next and wrapping from 3
                    // back to 0 closes a loop of four lines.
                    List<Curve> loop = Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(corners[i], corners[(i + 1) % 4])).ToList();
                    // An edge counts as across the beam when it is nearly perpendicular to the
                    // axis. For a skew member, fewer than two edges may qualify, and the matching
                    // centre line then stays null.
                    List<Curve> across = loop.Where(c => System.Math.Abs(((Line)c).Direction.DotProduct(axis)) < Tolerance).ToList();
                    List<Curve> along = loop.Except(across).ToList();
                    result.Add(new MarkingInfo
                    {
                        Beam = member,
                        BeamEndPosition = end == 0 ? CutPosition.Start : CutPosition.End,
                        Position = beam.BP.FindPositionByNormal(side.Normal),
                        IsOnBounding = true,
                        Loop = loop,
                        MarkType = MarkingInfoType.Beam,
                        PerpedicularCurvesToLc = across,
                        PerpedicularCurvesToLcFullWidth = across,
                        CenterCurvePerpedicularToLc = across.Count == 2 ? Middle(across[0], across[1]) : null,
                        CenterParallelCurve = along.Count == 2 ? Middle(along[0], along[1]) : null
                    });
                }
            }
            return result;
        }

        // Where the member's four side planes, taken in turn round it, cross the plane.
        private static List<XYZ> Outline(BoundingPlanes bp, Plane plane)
        {
            // In this cyclic order neighbouring planes are adjacent sides, so each neighbouring
            // pair, together with the cutting plane, gives one corner.
            Plane[] sides = { bp.Bottom, bp.Front, bp.Top, bp.Back };
            if (sides.Any(s => s == null))
            {
                return null;
            }
            var corners = new List<XYZ>();
            for (int i = 0; i < 4; i++)
            {
                XYZ corner = Intersect(sides[i], sides[(i + 1) % 4], plane);
                if (corner == null)
                {
                    return null;
                }
                corners.Add(corner);
            }
            return corners;
        }

        private static XYZ Intersect(Plane p1, Plane p2, Plane p3)
        {
            // Cramer's rule for three planes n·x = n·o. The triple product is the determinant,
            // which is near zero when two planes are parallel or all three share a line.
            double det = p1.Normal.DotProduct(p2.Normal.CrossProduct(p3.Normal));
            if (System.Math.Abs(det) < 1e-9)
            {
                return null;
            }
            return (p2.Normal.CrossProduct(p3.Normal) * p1.Normal.DotProduct(p1.Origin) +
                    p3.Normal.CrossProduct(p1.Normal) * p2.Normal.DotProduct(p2.Origin) +
                    p1.Normal.CrossProduct(p2.Normal) * p3.Normal.DotProduct(p3.Origin)) / det;
        }

        // The line halfway between two opposite edges of the outline.
        private static Curve Middle(Curve a, Curve b)
        {
            // Pairs a's start with b's end because consecutive loop edges run in opposite
            // directions. For example, edges (0,0)-(0,2) and (4,2)-(4,0) give the line
            // (2,0)-(2,2), and coinciding ends give null.
            XYZ start = (a.GetEndPoint(0) + b.GetEndPoint(1)) / 2;
            XYZ end = (a.GetEndPoint(1) + b.GetEndPoint(0)) / 2;
            return start.IsAlmostEqualTo(end) ? null : Line.CreateBound(start, end);
        }

        private static bool OnPlane(XYZ point, Plane plane) =>
            System.Math.Abs((point - plane.Origin).DotProduct(plane.Normal)) <= Tolerance;
    }
}
