// Stand-in for Autodesk.Revit.Creation.Document (RevitAPI.dll): the creation calls of a document.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class Document
    {
        private readonly Autodesk.Revit.DB.Document _document;

        internal Document(Autodesk.Revit.DB.Document document)
        {
            _document = document;
        }

        public Dimension NewDimension(View view, Line line, ReferenceArray references) =>
            new Dimension(_document, view, line, references);

        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            var dimension = NewDimension(view, line, references);
            dimension.DimensionType = dimensionType;
            return dimension;
        }

        /// <summary>
        /// The curve must lie on the sketch plane.
        /// </summary>
        public ModelCurve NewModelCurve(Curve curve, SketchPlane sketchPlane)
        {
            var plane = sketchPlane.GetPlane();
            for (int i = 0; i < 2; i++)
            {
                if (System.Math.Abs((curve.GetEndPoint(i) - plane.Origin).DotProduct(plane.Normal)) > 1e-9)
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The curve does not lie on the sketch plane.");
            }
            return new ModelCurve(_document, curve, sketchPlane);
        }
    }
}
