// Stand-in for Autodesk.Revit.Creation.Document (Revit API): the creation methods of a document.
namespace Autodesk.Revit.Creation
{
    public class Document
    {
        private readonly Autodesk.Revit.DB.Document _document;

        public Document(Autodesk.Revit.DB.Document document)
        {
            _document = document;
        }

        public Autodesk.Revit.DB.Dimension NewDimension(Autodesk.Revit.DB.View view, Autodesk.Revit.DB.Line line, Autodesk.Revit.DB.ReferenceArray references) =>
            NewDimension(view, line, references, null);

        /// <summary>Adds a dimension of the references along the line to the document; Revit needs two references at least.</summary>
        public Autodesk.Revit.DB.Dimension NewDimension(Autodesk.Revit.DB.View view, Autodesk.Revit.DB.Line line, Autodesk.Revit.DB.ReferenceArray references, Autodesk.Revit.DB.DimensionType dimensionType)
        {
            if (view == null || line == null || references == null)
            {
                throw new System.ArgumentNullException(view == null ? nameof(view) : line == null ? nameof(line) : nameof(references));
            }
            if (references.Size < 2)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The references must hold two references at least.");
            }
            var dimension = new Autodesk.Revit.DB.Dimension(view, line, references, dimensionType);
            _document.AddElement(dimension);
            return dimension;
        }
    
        /// <summary>Adds a model curve drawn on the sketch plane; the curve must lie on the plane.</summary>
        public Autodesk.Revit.DB.ModelCurve NewModelCurve(Autodesk.Revit.DB.Curve curve, Autodesk.Revit.DB.SketchPlane sketchPlane)
        {
            var plane = sketchPlane.GetPlane();
            for (int i = 0; i < 2; i++)
            {
                if (System.Math.Abs((curve.GetEndPoint(i) - plane.Origin).DotProduct(plane.Normal)) > 1e-9)
                {
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The curve does not lie on the sketch plane.");
                }
            }
            var modelCurve = new Autodesk.Revit.DB.ModelCurve(curve, sketchPlane);
            _document.AddElement(modelCurve);
            return modelCurve;
        }
    }
}
