// Stand-in for Autodesk.Revit.DB.ModelCurve (Revit API): a curve element drawn in the model on a sketch plane.
namespace Autodesk.Revit.DB
{
    public class ModelCurve : CurveElement
    {
        internal ModelCurve(Curve curve, SketchPlane sketchPlane)
        {
            GeometryCurve = curve;
            SketchPlane = sketchPlane;
        }

        public Curve GeometryCurve { get; }

        public SketchPlane SketchPlane { get; }

        /// <summary>The line style the curve is drawn in.</summary>
        public Element LineStyle { get; set; }

        /// <summary>The line styles the curve can take: the graphics styles of its document.</summary>
        public System.Collections.Generic.ICollection<ElementId> GetLineStyleIds()
        {
            var ids = new System.Collections.Generic.List<ElementId>();
            foreach (Element element in new FilteredElementCollector(Document).OfClass(typeof(GraphicsStyle))) ids.Add(element.Id);
            return ids;
        }
    }
}
