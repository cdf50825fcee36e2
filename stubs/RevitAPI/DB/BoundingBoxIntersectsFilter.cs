// Stand-in for Autodesk.Revit.DB.BoundingBoxIntersectsFilter (Revit API): passes elements whose bounding
// box meets the outline, grown by the tolerance.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline _outline;
        private readonly double _tolerance;

        public BoundingBoxIntersectsFilter(Outline outline) : this(outline, 0) { }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance)
        {
            _outline = outline;
            _tolerance = tolerance;
        }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance, bool inverted) : this(outline, tolerance)
        {
            Inverted = inverted;
        }

        internal override bool Passes(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            return box != null && new Outline(box.Min, box.Max).Intersects(_outline, _tolerance);
        }
    }
}
