using Autodesk.Revit.DB;

namespace ZenveFen.ElementExtentions
{
    /// <summary>
    /// An element as it is listed for modifying and placing beside it.
    /// </summary>
    public class ElementInfoCS
    {
        /// <summary>
        /// With readLevel, the element's level is read now.
        /// </summary>
        public ElementInfoCS(Element element, bool readLevel)
        {
            Element = element;
            if (readLevel) Level = element.Document.GetElement(element.LevelId) as Level;
        }

        public Element Element { get; }
        public Level Level { get; }

        /// <summary>
        /// The room of a family instance. A door or window leads from one room to another: the
        /// room it leads from comes first with fromRoomFirst, else the room it leads to; the room
        /// it stands in is taken when it leads nowhere. Null for other elements.
        /// </summary>
        public static SpatialElement GetSpatialElement(ElementInfoCS info, bool fromRoomFirst)
        {
            FamilyInstance instance = info.Element as FamilyInstance;
            if (instance == null) return null;
            SpatialElement first = fromRoomFirst ? instance.FromRoom : instance.ToRoom;
            SpatialElement second = fromRoomFirst ? instance.ToRoom : instance.FromRoom;
            return first ?? second ?? instance.Room;
        }
    }
}
