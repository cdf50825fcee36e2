using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class TransformationUtils
    {
        /// <summary>
        /// Moves the element by the translation, and regenerates the document when asked to.
        /// </summary>
        public static void MoveElement(this Element element, XYZ translation, bool regenerate)
        {
            ElementTransformUtils.MoveElement(element.Document, element.Id, translation);
            if (regenerate)
                DocumentRefreshUtils.RegenerateDocument(element.Document);
        }
    }
}
