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
    

        /// <summary>
        /// Moves the dimension, in the view's plane, to stand beside the other one on the given side:
        /// its line at the snap distance of its type (in paper units, times the view's scale) plus
        /// the offset from the other's line.
        /// </summary>
        public static void ChangeDimensionOffsetFromAnotherDimension(this Dimension dimension, Dimension other, XYZ direction, double offset, int scale, XYZ viewDirection)
        {
            XYZ side = (direction - viewDirection.Normalize() * direction.DotProduct(viewDirection.Normalize())).Normalize();
            double now = (PointOf(dimension) - PointOf(other)).DotProduct(side);
            double wanted = DimensionsUtils.DimensionTypeExtensions.GetSnapDistance(dimension.DimensionType) * scale + offset;
            ElementTransformUtils.MoveElement(dimension.Document, dimension.Id, side * (wanted - now));
        }

        private static XYZ PointOf(Dimension dimension) => dimension.Curve is Line line ? line.Origin : dimension.Curve.Evaluate(0.5, true);
    }
}
