/*
 * Provider that yields no elements; each call returns a new list, so callers can change it without
 * sharing state.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.Elements
{
    /// <summary>
    /// Gives no elements of any document.
    /// </summary>
    public class ElementsProviderEmpty : IValueProvider<Document, List<Element>>
    {
        public List<Element> Provide(Document item)
        {
            return new List<Element>();
        }
    }
}
