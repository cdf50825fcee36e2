using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.SplitExtentions.Models;

namespace ZenveFen.SplitExtentions
{
    /// <summary>
    /// Tells where an element starts and ends along the direction it is split in: the left-to-right
    /// direction of its frame (that of the host it stands in).
    /// </summary>
    public class ElementSplitPointsProvider
    {
        private readonly Document _doc;

        public ElementSplitPointsProvider(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// The start and end of the element's box along the direction, on the line through the box's
        /// centre; null for an element without geometry or frame directions.
        /// </summary>
        public ElementInfo GetElementInfo(Element element, SplitSettings settings)
        {
            FrameVectorBase fv = FrameVectorBase.Get(element);
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            if (fv?.LeftToRight == null || box == null) return null;
            XYZ direction = fv.LeftToRight;
            XYZ centre = (box.Min + box.Max) / 2;
            var corners = new[] { box.Min.X, box.Max.X }.SelectMany(x => new[] { box.Min.Y, box.Max.Y }
                .SelectMany(y => new[] { box.Min.Z, box.Max.Z }.Select(z => new XYZ(x, y, z)))).ToList();
            double along(XYZ p) => (p - centre).DotProduct(direction);
            double from = corners.Min(along), to = corners.Max(along);
            return new ElementInfo(centre + direction * from, centre + direction * to, direction);
        }
    }
}
