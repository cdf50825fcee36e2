using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// An inserted detail with the host it was placed on and where: the host's curve, the point
    /// and the face.
    /// </summary>
    public class InsertedElementInfo
    {
        public InsertedElementInfo(Element inserted, Element host, Curve hostCurve, XYZ point, Face face)
        {
            Inserted = inserted;
            Host = host;
            HostCurve = hostCurve;
            Point = point;
            Face = face;
        }

        public Element Inserted { get; }
        public Element Host { get; }
        public Curve HostCurve { get; }
        public XYZ Point { get; }
        public Face Face { get; }
    }
}
