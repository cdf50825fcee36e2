using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.Elements
{
    /// <summary>
    /// The family of a family instance (through its type); null for other elements.
    /// </summary>
    public class ElementAsFamilyProvider : IValueProvider<Element, Element>
    {
        public Element Provide(Element item)
        {
            return (item as FamilyInstance)?.Symbol?.Family;
        }
    }
}
