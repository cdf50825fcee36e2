// Stand-in for Autodesk.Revit.DB.LocationPoint (Revit API): an element placed at a point.
namespace Autodesk.Revit.DB
{
    public class LocationPoint : Location
    {
        public LocationPoint(XYZ point, double rotation = 0)
        {
            Point = point;
            Rotation = rotation;
        }

        public XYZ Point { get; set; }

        public double Rotation { get; set; }
    }
}
