/*
 * Numbers a sequence of Elements starting at startNumber, yielding ElementAndNumber pairs.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    public interface INumberingStrategy
    {
        IEnumerable<ElementAndNumber> NumberElements(IEnumerable<Element> elements, int startNumber);
    }
}
