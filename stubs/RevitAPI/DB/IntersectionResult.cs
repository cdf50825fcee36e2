// Stand-in for Autodesk.Revit.DB.IntersectionResult (Revit API): a point found by a projection or intersection.
namespace Autodesk.Revit.DB
{
    public class IntersectionResult
    {
        public IntersectionResult() { }

        internal IntersectionResult(XYZ point, double parameter, double distance)
        {
            XYZPoint = point;
            Parameter = parameter;
            Distance = distance;
        }

        public XYZ XYZPoint { get; internal set; }
        public double Parameter { get; internal set; }
        public double Distance { get; internal set; }
        public UV UVPoint { get; internal set; }
    }
}
