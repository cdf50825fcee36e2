using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    /// <summary>
    /// Numbers a frame's elements from left to right and, where they stand at one place, from the
    /// bottom up, by the lower left corner of each element's box in the frame's directions.
    /// </summary>
    public class NumberByLeftThenByTopSpecialCaseKings : INumberingStrategy
    {
        private readonly XYZ _leftToRight;
        private readonly XYZ _bottomToTop;

        public NumberByLeftThenByTopSpecialCaseKings(TotalFrame frame, Document doc, XYZ leftToRight, XYZ bottomToTop)
        {
            _leftToRight = leftToRight;
            _bottomToTop = bottomToTop;
        }

        public IEnumerable<ElementAndNumber> NumberElements(IEnumerable<Element> elements, int startNumber)
        {
            return elements.Where(x => x.get_BoundingBox(null) != null)
                .OrderBy(x => Corner(x, _leftToRight))
                .ThenBy(x => Corner(x, _bottomToTop))
                .Select((x, i) => new ElementAndNumber(x, startNumber + i))
                .ToList();
        }

        /// <summary>How far the element's box reaches back against the direction, rounded to 0.001 ft.</summary>
        private static double Corner(Element element, XYZ direction)
        {
            var box = element.get_BoundingBox(null);
            return System.Math.Round(System.Math.Min(box.Min.DotProduct(direction), box.Max.DotProduct(direction)), 3);
        }
    }
}
