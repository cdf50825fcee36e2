// Stand-in for Autodesk.Revit.DB.BoundarySegment (Revit API): a piece of a room's boundary and the
// element that forms it.
namespace Autodesk.Revit.DB
{
    public class BoundarySegment
    {
        private readonly Curve _curve;

        /// <summary>Stand-in: the segment along the curve, formed by the element.</summary>
        public BoundarySegment(Curve curve, ElementId elementId)
        {
            _curve = curve;
            ElementId = elementId;
        }

        public ElementId ElementId { get; }

        public Curve GetCurve() => _curve.Clone();
    }
}
