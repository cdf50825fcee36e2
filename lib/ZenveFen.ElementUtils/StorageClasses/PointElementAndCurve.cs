using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.StorageClasses
{
    /// <summary>
    /// A point where a curve meets an element, with the element's curve and the element.
    /// </summary>
    public class PointElementAndCurve
    {
        public PointElementAndCurve(XYZ point, Curve curve, Element element)
        {
            Point = point;
            Curve = curve;
            Element = element;
        }

        public XYZ Point { get; private set; }

        public Curve Curve { get; private set; }

        public Element Element { get; private set; }

        /// <summary>
        /// The point moved onto the element's recalculated location (e.g. a beam's edge); null when it
        /// was not recalculated.
        /// </summary>
        public XYZ RecalulatedPoint { get; set; }
    }
}
