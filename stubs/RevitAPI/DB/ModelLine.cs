// Stand-in for Autodesk.Revit.DB.ModelLine (Revit API): a model curve that is a straight line.
namespace Autodesk.Revit.DB
{
    public class ModelLine : ModelCurve
    {
        internal ModelLine(Line line, SketchPlane sketchPlane) : base(line, sketchPlane) { }
    }
}
