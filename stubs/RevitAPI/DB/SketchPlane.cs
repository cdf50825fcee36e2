// Stand-in for Autodesk.Revit.DB.SketchPlane (RevitAPI.dll): a plane element that model curves are drawn on.
namespace Autodesk.Revit.DB
{
    public class SketchPlane : Element
    {
        private SketchPlane(Document document, Plane plane) : base(document)
        {
            Plane = plane;
        }

        public static SketchPlane Create(Document document, Plane plane) => new SketchPlane(document, plane);

        public Plane GetPlane() => Plane;

        private Plane Plane { get; }
    }
}
