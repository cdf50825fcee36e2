/*
 * Returns a list of elements from a Revit document for a type fixed at construction, handing each
 * lookup to CollectorUtils with that stored type.
 */
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Common.ValueProviders.Interfaces;
using System;
using System.Collections.Generic;

namespace ZenveFen.Common.ValueProviders.Implementations.ElementValues
{
    public class ElementsProviderOfType : IValueProvider<Document, List<Element>>
    {
        private Type _type;

        public ElementsProviderOfType(Type type)
        {
            _type = type;
        }

        public List<Element> Provide(Document doc)
        {
            // Each call runs the lookup again, since this class keeps no cached result between
            // calls.
            return CollectorUtils.GetElementsOfCategoryClass(doc, _type);
        }
    }
}
