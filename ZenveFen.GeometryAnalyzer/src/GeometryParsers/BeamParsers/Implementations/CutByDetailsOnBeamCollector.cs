using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// The details (structural connections) whose box reaches into the beam and stays clear of its
    /// ends, each added as a cut at the side plane nearest the box's middle. The kind of cut comes
    /// from the family's name: a wedge, a mortise or a saw cut by the detail, or the detail's voids.
    /// </summary>
    public class CutByDetailsOnBeamCollector : ICutsByDetailOnBeamCollector
    {
        protected const double Tolerance = 0.001;

        public void SearchForStructuralConnectorsOnBeam(IParsedBeam beam)
        {
            if (beam?.Doc == null || beam.BP == null)
            {
                return;
            }
            if (beam.InitialCutouts == null)
            {
                beam.InitialCutouts = new List<CutInfo>();
            }
            foreach (FamilyInstance detail in new FilteredElementCollector(beam.Doc).OfCategory(BuiltInCategory.OST_StructConnections)
                         .WhereElementIsNotElementType().OfType<FamilyInstance>())
            {
                BoundingBoxXYZ box = detail.get_BoundingBox(null);
                if (box == null || !Reaches(beam.BP, box))
                {
                    continue;
                }
                CutPosition position = PositionOf(beam.BP, box);
                if (position == CutPosition.None)
                {
                    continue;
                }
                beam.InitialCutouts.Add(new CutInfo { CuttingElement = detail, Type = TypeOf(detail), Position = position });
            }
        }

        /// <summary>
        /// Where on the beam the detail cuts: the side plane nearest its box's middle, or None when
        /// the box reaches an end plane (those are the ends collector's).
        /// </summary>
        protected virtual CutPosition PositionOf(BoundingPlanes bp, BoundingBoxXYZ box)
        {
            if (ReachesEnd(bp.Left, box) || ReachesEnd(bp.Right, box))
            {
                return CutPosition.None;
            }
            XYZ middle = (box.Min + box.Max) / 2;
            Plane nearest = bp.SidePlanes.OrderBy(p => System.Math.Abs((middle - p.Origin).DotProduct(p.Normal))).FirstOrDefault();
            return nearest == null ? CutPosition.None : bp.FindPositionByNormal(nearest.Normal);
        }

        /// <summary>Whether the box reaches to or past the end plane.</summary>
        protected static bool ReachesEnd(Plane end, BoundingBoxXYZ box) =>
            end != null && Corners(box).Any(c => (c - end.Origin).DotProduct(end.Normal) >= -Tolerance);

        private static bool Reaches(BoundingPlanes bp, BoundingBoxXYZ box) =>
            Corners(box).Concat(new[] { (box.Min + box.Max) / 2 }).Any(c => bp.IsPointInside(c, true, Tolerance)) ||
            bp.EndPoints().Any(p => p.X >= box.Min.X - Tolerance && p.X <= box.Max.X + Tolerance && p.Y >= box.Min.Y - Tolerance &&
                                    p.Y <= box.Max.Y + Tolerance && p.Z >= box.Min.Z - Tolerance && p.Z <= box.Max.Z + Tolerance);

        internal static IEnumerable<XYZ> Corners(BoundingBoxXYZ box) =>
            from x in new[] { box.Min.X, box.Max.X }
            from y in new[] { box.Min.Y, box.Max.Y }
            from z in new[] { box.Min.Z, box.Max.Z }
            select new XYZ(x, y, z);

        private static CutType TypeOf(FamilyInstance detail)
        {
            string name = detail.Symbol?.FamilyName ?? string.Empty;
            if (name.IndexOf("wedge", System.StringComparison.OrdinalIgnoreCase) >= 0) return CutType.WedgeCut;
            if (name.IndexOf("mortise", System.StringComparison.OrdinalIgnoreCase) >= 0) return CutType.MortiseByDetailCut;
            if (name.IndexOf("multi", System.StringComparison.OrdinalIgnoreCase) >= 0) return CutType.MultiSawCut;
            if (name.IndexOf("saw", System.StringComparison.OrdinalIgnoreCase) >= 0) return CutType.SawCutByDetail;
            return CutType.Void;
        }
    }
}
