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
        /// The level the element stands on; for an instance with no level of its own, its host's;
        /// for a member without either, the level of its reference level parameter when
        /// useReferenceLevel; null when there is none.
        /// </summary>
        public static Level GetLevel(this Element element, bool useReferenceLevel = true)
        {
            Level level = element.Level() ?? ((element as FamilyInstance)?.Host?.Level());
            if (level == null && useReferenceLevel && element.Document != null)
            {
                ElementId referenceLevelId = element.get_Parameter(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM)?.AsElementId();
                level = referenceLevelId == null ? null : element.Document.GetElement(referenceLevelId) as Level;
            }
            return level;
        }

        /// <summary>The name of the level the element stands on (see GetLevel); null when there is none.</summary>
        public static string GetLevelName(this Element element)
        {
            return element.GetLevel()?.Name;
        }
    }
}
