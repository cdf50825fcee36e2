/*
 * Takes the eight corners of the element's model bounding box and maps them through the box's
 * transform into model coordinates. It then measures each corner's signed distance from the view
 * plane along the view direction, and the element passes when these distances are not all on one
 * side.
 */
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Searchers.ElementFilters
{
    /// <summary>
    /// Lets through the measured elements that the plane of the view cuts: their bounding box
    /// reaches both sides of the plane through the view's origin, or touches it.
    /// </summary>
    public class ElementsIntersectingViewFilter : IFilter<ElementWithFaceMeasure>
    {
        private const double Tolerance = 1e-9;
        private readonly IProvider<View> _viewProvider;

        public ElementsIntersectingViewFilter(IProvider<View> viewProvider)
        {
            _viewProvider = viewProvider;
        }

        public string Name { get; set; }

        public string Guid { get; set; }

        public bool Belongs(ElementWithFaceMeasure item)
        {
            var view = _viewProvider.Provide();
            // A null view argument asks for the model box; an element without one never passes.
            var box = item.Element.get_BoundingBox(null);
            if (box == null)
            {
                return false;
            }

            var distances = new[] { box.Min.X, box.Max.X }
                .SelectMany(x => new[] { box.Min.Y, box.Max.Y }.SelectMany(y => new[] { box.Min.Z, box.Max.Z }.Select(z => new XYZ(x, y, z))))
                .Select(corner => box.Transform.OfPoint(corner))
                .Select(corner => (corner - view.Origin).DotProduct(view.ViewDirection))
                .ToList();

            // Distances from -2 to 3 straddle the plane and pass, 0 to 3 touch it and pass within
            // the 1e-9 tolerance, and 0.5 to 3 fail.
            return distances.Min() <= Tolerance && distances.Max() >= -Tolerance;
        }

        public void Reset()
        {
        }
    }
}
