using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.GridUtils
{
    /// <summary>
    /// Finds the grids whose planes cross an element.
    /// </summary>
    public static class GridUtilities
    {
        /// <summary>The planes of the straight grids of the element's document.</summary>
        public static List<GridUtils.GridPlane> CollectGridPlanesNearElement(Element element) =>
            new FilteredElementCollector(element.Document).OfClass(typeof(Grid)).Cast<Grid>()
                .Where(g => g.Curve is Line)
                .Select(g => new GridUtils.GridPlane(g))
                .ToList();

        /// <summary>The planes that cut the element's box: its corners lie on both sides of them.</summary>
        public static List<GridUtils.GridPlane> GetIntersectingGridPlanes(Element element, List<GridUtils.GridPlane> gridPlanes)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            if (box == null) return new List<GridUtils.GridPlane>();
            var corners = new[] { box.Min.X, box.Max.X }.SelectMany(x => new[] { box.Min.Y, box.Max.Y }
                .SelectMany(y => new[] { box.Min.Z, box.Max.Z }.Select(z => new XYZ(x, y, z)))).ToList();
            return gridPlanes.Where(p =>
            {
                var sides = corners.Select(c => (c - p.GridsPlane.Origin).DotProduct(p.GridsPlane.Normal)).ToList();
                return sides.Min() < -1e-9 && sides.Max() > 1e-9;
            }).ToList();
        }
    }
}
