using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// An element (or none) with its id and the name that a list shows for it.
    /// </summary>
    public class ElementAndIdAndName
    {
        public ElementAndIdAndName(Element elem, ElementId elementId, string name)
        {
            Elem = elem;
            ElementID = elementId;
            Name = name;
        }

        public Element Elem { get; }

        public ElementId ElementID { get; }

        public string Name { get; }
    }
}
