// Stand-in for Autodesk.Revit.DB.Curve (RevitAPI.dll): a bounded curve with two end points.
namespace Autodesk.Revit.DB
{
    public abstract class Curve : GeometryObject
    {
        public abstract XYZ GetEndPoint(int index);

        public abstract double Length { get; }
    }
}
