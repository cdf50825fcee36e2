// Stand-in for Autodesk.Revit.DB.IntersectionResult (Revit API): a point found on a curve or face.
namespace Autodesk.Revit.DB
{
    public class IntersectionResult
    {
        public IntersectionResult(XYZ point, double parameter, double distance, UV uvPoint = null)
        {
            XYZPoint = point;
            Parameter = parameter;
            Distance = distance;
            UVPoint = uvPoint;
        }

        public XYZ XYZPoint { get; }
        public double Parameter { get; }
        public double Distance { get; }
        public UV UVPoint { get; }
    }
}
