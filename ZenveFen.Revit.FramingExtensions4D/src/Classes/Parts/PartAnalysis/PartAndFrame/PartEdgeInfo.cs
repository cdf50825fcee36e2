/*
 * Represents one edge of a part profile: its curve, a random GUID string made per instance, the
 * side it came from, and a type that starts as FreeSideEdge. IsContaining decides whether another
 * edge overlaps this one, and the profile model uses it to mark joined edges.
 */
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public enum PartEdgeType
    {
        FreeSideEdge,
        SideEdgeJoinsWithOtherPart,

        // The kinds of edge that the CNC exporter's nailing lines take other offsets from.
        TopCross,
        Bottom
    }

    public class PartEdgeInfo
    {
        public Curve EdgeCurve { get; set; }
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        private PartEdgeType _edgeType = PartEdgeType.FreeSideEdge;
        public PartEdgeType EdgeType
        {
            get { return _edgeType; }
            set { _edgeType = value; }
        }

        public PartEdgePosition EdgePositionByProfile { get; set; }
        public EdgePosition Position { get; set; }

        public PartEdgeInfo(Curve c, EdgePosition position)
        {
            EdgeCurve = c;
            this.Position = position;
        }

        public bool IsContaining(PartEdgeInfo edge, XYZ partNormal)
        {
            try
            {
                // Curves equal within 0.0001 in either direction count at once; otherwise both
                // must be parallel within 0.01 and intersect in some way before a shared segment
                // is sought.
                if (CurveUtils.IsCurvesEqualAnyDirection(EdgeCurve, edge.EdgeCurve, 0.0001))
                    return true;

                if (CurveUtils.AreParallel(EdgeCurve, edge.EdgeCurve, 0.01) &&
                    IntersectionUtils.IsIntersectingAnyWay(IntersectionUtils.GetCurvesIntersectionSetComparisonResult(EdgeCurve, edge.EdgeCurve)))
                {
                    //same direction
                    XYZ directionVector = VectorUtils.GetVectorOfCurve(EdgeCurve);

                    // The other curve is first turned to run the same way as this one.
                    // LineUtils.GetCommonLine is then asked with the side vector across the edge
                    // in the face plane and, failing that, with its negation; any non-null common
                    // line means overlap.
                    Line commonSpace = LineUtils.GetCommonLine(EdgeCurve as Line,
                                                            CurveUtils.MakeCurveGoDirection(edge.EdgeCurve, directionVector) as Line,
                                                            partNormal,
                                                            directionVector.CrossProduct(partNormal),
                                                            false);
                    if (commonSpace != null)
                        return true;

                    //oposite direction
                    commonSpace = LineUtils.GetCommonLine(EdgeCurve as Line,
                                                            CurveUtils.MakeCurveGoDirection(edge.EdgeCurve, directionVector) as Line,
                                                            partNormal,
                                                            directionVector.CrossProduct(partNormal).Negate(),
                                                            false);
                    if (commonSpace != null)
                        return true;
                }

            }
            catch { }

            // Also reached on any exception, so an error counts as no overlap.
            return false;
        }
    }
}
