using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Collects elements of a document.
    /// </summary>
    public static class CollectorUtils
    {
        /// <summary>
        /// The elements of the class and category.
        /// </summary>
        public static List<Element> GetElementsByTypeAndCategory(Document document, Type type, BuiltInCategory category)
        {
            return new FilteredElementCollector(document).OfClass(type).OfCategory(category).ToElements().ToList();
        }
    }
}
