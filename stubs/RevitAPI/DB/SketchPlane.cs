// Stand-in for Autodesk.Revit.DB.SketchPlane (Revit API): a plane element that model curves are drawn on.
namespace Autodesk.Revit.DB
{
    public class SketchPlane : Element
    {
        private Plane _plane;

        public static SketchPlane Create(Document document, Plane plane)
        {
            document.EnsureModifiable();
            var sketchPlane = new SketchPlane { _plane = plane };
            document.AddElement(sketchPlane);
            return sketchPlane;
        }

        public Plane GetPlane() => _plane;
    }
}
