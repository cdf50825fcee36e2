using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// A point of an element's geometry and the reference that a dimension takes to it.
    /// </summary>
    public class PointAndReference
    {
        public PointAndReference(XYZ point, Reference reference)
        {
            Point = point;
            ReferenceAPI = reference;
        }

        public XYZ Point { get; }

        public Reference ReferenceAPI { get; }
    }
}
