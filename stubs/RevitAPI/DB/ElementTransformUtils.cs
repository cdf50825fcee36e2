// Stand-in for Autodesk.Revit.DB.ElementTransformUtils (Revit API): moves elements.
namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        /// <summary>Moves the element's location, a text note's position, or a dimension's line, by the vector.</summary>
        public static void MoveElement(Document document, ElementId elementId, XYZ translation)
        {
            var element = document.GetElement(elementId);
            if (element == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.");
            }
            var move = Transform.CreateTranslation(translation);
            switch (element)
            {
                case TextNote textNote:
                    textNote.Coord = textNote.Coord + translation;
                    break;
                case Dimension dimension:
                    dimension.Curve = dimension.Curve.CreateTransformed(move);
                    break;
                default:
                    if (element.Location is LocationPoint point) point.Point = point.Point + translation;
                    else if (element.Location is LocationCurve curve) curve.Curve = curve.Curve.CreateTransformed(move);
                    break;
            }
        }
    }
}
