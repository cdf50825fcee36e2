using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    /// <summary>An element with the number a numbering gives it.</summary>
    public class ElementAndNumber
    {
        public ElementAndNumber(Element element, int number)
        {
            Element = element;
            NumberInt = number;
        }

        public Element Element { get; }

        public int NumberInt { get; }
    }
}
