// Stand-in for Autodesk.Revit.DB.BoundingBoxXYZ (Revit API): a box given by Min and Max in its transform.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
        public Transform Transform { get; set; } = Transform.Identity;
    }
}
