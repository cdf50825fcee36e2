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
        /// Every element of the document that is of the given class or a class derived from it.
        /// </summary>
        public static List<Element> GetElementsOfCategoryClass(Document doc, Type type)
        {
            return new FilteredElementCollector(doc).OfClass(type).ToElements().ToList();
        }
    }
}
