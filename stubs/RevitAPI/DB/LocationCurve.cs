// Stand-in for Autodesk.Revit.DB.LocationCurve (Revit API): an element placed along a curve.
namespace Autodesk.Revit.DB
{
    public class LocationCurve : Location
    {
        public LocationCurve(Curve curve)
        {
            Curve = curve;
        }

        public Curve Curve { get; set; }
    }
}
