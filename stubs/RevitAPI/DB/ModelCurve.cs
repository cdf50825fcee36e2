// Stand-in for Autodesk.Revit.DB.ModelCurve (RevitAPI.dll): a curve element drawn in the model on a sketch plane.
namespace Autodesk.Revit.DB
{
    public class ModelCurve : Element
    {
        internal ModelCurve(Document document, Curve curve, SketchPlane sketchPlane) : base(document)
        {
            GeometryCurve = curve;
            SketchPlane = sketchPlane;
        }

        public Curve GeometryCurve { get; }

        public SketchPlane SketchPlane { get; }
    }
}
