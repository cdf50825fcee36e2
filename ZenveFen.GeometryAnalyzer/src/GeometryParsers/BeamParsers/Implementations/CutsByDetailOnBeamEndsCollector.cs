using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// The details whose box reaches an end of the beam, each added as a cut at that end (Left or
    /// Right).
    /// </summary>
    public class CutsByDetailOnBeamEndsCollector : CutByDetailsOnBeamCollector
    {
        protected override CutPosition PositionOf(BoundingPlanes bp, BoundingBoxXYZ box) =>
            ReachesEnd(bp.Left, box) ? CutPosition.Left : ReachesEnd(bp.Right, box) ? CutPosition.Right : CutPosition.None;
    }
}
