using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Levels of elements.
    /// </summary>
    public static class LevelUtils
    {
        /// <summary>
        /// The level the element stands on, or null.
        /// </summary>
        public static Level Level(this Element element)
        {
            return element.Document.GetElement(element.LevelId) as Level;
        }

        /// <summary>
        /// The level the element stands on; for an instance with no level of its own, its host's; null
        /// when there is none.
        /// </summary>
        public static Level GetLevel(this Element element)
        {
            return element.Level() ?? ((element as FamilyInstance)?.Host?.Level());
        }
    }
}
