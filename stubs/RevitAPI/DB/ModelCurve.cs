// Stand-in for Autodesk.Revit.DB.ModelCurve (Revit API): a curve element drawn in the model on a sketch plane.
namespace Autodesk.Revit.DB
{
    public class ModelCurve : Element
    {
        internal ModelCurve(Curve curve, SketchPlane sketchPlane)
        {
            GeometryCurve = curve;
            SketchPlane = sketchPlane;
        }

        public Curve GeometryCurve { get; }

        public SketchPlane SketchPlane { get; }
    }
}
