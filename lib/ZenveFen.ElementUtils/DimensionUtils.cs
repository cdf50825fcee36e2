using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class DimensionUtils
    {
        /// <summary>
        /// The element of each reference of the dimension, in the references' order; an element
        /// referenced twice comes twice.
        /// </summary>
        public static List<Element> GetElements(this Dimension dimension)
        {
            var elements = new List<Element>();
            foreach (Reference reference in dimension.References)
            {
                var element = dimension.Document.GetElement(reference);
                if (element != null)
                    elements.Add(element);
            }

            return elements;
        }

        /// <summary>
        /// The linear dimension types of the document.
        /// </summary>
        public static List<DimensionType> GetLinearDimensionTypesInProject(this Document document)
        {
            var types = new List<DimensionType>();
            foreach (Element element in new FilteredElementCollector(document).OfClass(typeof(DimensionType)))
            {
                if (element is DimensionType dimensionType && dimensionType.StyleType == DimensionStyleType.Linear)
                    types.Add(dimensionType);
            }

            return types;
        }
    }
}
