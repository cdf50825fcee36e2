using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.Elements
{
    /// <summary>
    /// The structural connections (the instances, not their types) of the document.
    /// </summary>
    public class StructuralConnectionsProvider : IValueProvider<Document, List<Element>>
    {
        public List<Element> Provide(Document item)
        {
            return new FilteredElementCollector(item)
                .OfCategory(BuiltInCategory.OST_StructConnections)
                .WhereElementIsNotElementType()
                .ToList();
        }
    }
}
