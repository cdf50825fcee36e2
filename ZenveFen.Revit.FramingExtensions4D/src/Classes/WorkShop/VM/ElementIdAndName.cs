using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// An element id with the name that a list shows for it.
    /// </summary>
    public class ElementIdAndName
    {
        public ElementIdAndName(ElementId elementId, string name)
        {
            ElementID = elementId;
            Name = name;
        }

        public ElementIdAndName(Element element) : this(element.Id, element.Name)
        {
        }

        public ElementId ElementID { get; }

        public string Name { get; }
    }
}
