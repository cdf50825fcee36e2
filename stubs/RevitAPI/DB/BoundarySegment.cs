// Stand-in for Autodesk.Revit.DB.BoundarySegment (Revit API): a piece of a room's boundary and the
// element that forms it.
namespace Autodesk.Revit.DB
{
    public class BoundarySegment
    {
        private readonly Curve _curve;

        public ElementId ElementId { get; }

        public Curve GetCurve() => _curve.Clone();
    }
}
