using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.StorageClasses
{
    /// <summary>
    /// A point found on an element (where a line meets it), with what else the search learnt
    /// there (a plane, a flag).
    /// </summary>
    public class PointAndElement
    {
        public PointAndElement()
        {
        }

        public PointAndElement(XYZ point, Element element, object additionalData = null)
        {
            Point = point;
            Element = element;
            AdditionalData = additionalData;
        }

        public XYZ Point { get; set; }

        public Element Element { get; set; }

        public object AdditionalData { get; set; }
    }
}
