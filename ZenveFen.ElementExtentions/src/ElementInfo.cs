using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementExtentions
{
    /// <summary>
    /// An element with the name of the level it stands on, so that the level of that name can be
    /// found again, in this document or another.
    /// </summary>
    public class ElementInfo
    {
        /// <summary>
        /// With readLevel, the name of the element's level is read now; else it stays empty.
        /// </summary>
        public ElementInfo(Element element, bool readLevel)
        {
            Element = element;
            if (readLevel) LevelName = (element.Document.GetElement(element.LevelId) as Level)?.Name;
        }

        public Element Element { get; }
        public string LevelName { get; private set; }
        public Level LevelObject { get; private set; }

        /// <summary>
        /// Finds the level of the element's document that bears the level's name; null when none
        /// does.
        /// </summary>
        public void SetLevelObjectByName()
        {
            LevelObject = new FilteredElementCollector(Element.Document).OfClass(typeof(Level))
                .Cast<Level>()
                .FirstOrDefault(l => l.Name == LevelName);
        }
    }
}
