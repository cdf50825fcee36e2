using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// The sides of a beam on a location line: across its width the level direction square to the
    /// line (table side to the right of the line's run, top side to its left; X for a plumb line),
    /// across its height the direction square to both (fence side down, the opposite side up).
    /// </summary>
    public class BeamPositionVectorsCalculator : IPositionVectorsCalculator
    {
        public PositionVectors Calculate(Element element, Transform transform)
        {
            Line line = (element?.Location as LocationCurve)?.Curve as Line;
            if (line == null)
            {
                return null;
            }
            XYZ direction = line.Direction;
            XYZ side = XYZ.BasisZ.CrossProduct(direction);
            side = side.IsZeroLength() ? XYZ.BasisX : side.Normalize();
            XYZ up = direction.CrossProduct(side).Normalize();
            Transform t = transform ?? Transform.Identity;
            return new PositionVectors
            {
                TableSide = t.OfVector(side.Negate()),
                TopSide = t.OfVector(side),
                FenceSide = t.OfVector(up.Negate()),
                FenceSideOp = t.OfVector(up),
            };
        }
    }
}
