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

        /// <summary>
        /// Moves the element a little and back, so that Revit works out what depends on it again.
        /// </summary>
        public static void MoveElementToRefresh(this Element element)
        {
            var step = new XYZ(0.01, 0, 0);
            element.MoveElement(step, false);
            element.MoveElement(step.Negate(), true);
        }
    }
}
