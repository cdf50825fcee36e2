using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.FramesGeneration
{
    /// <summary>
    /// The grids of the active document, for marking members by the grid that they lie along.
    /// </summary>
    public class StructuralFramingGrids
    {
        private readonly List<Grid> _grids;

        public StructuralFramingGrids(UIApplication uiApp)
        {
            _grids = new FilteredElementCollector(uiApp.ActiveUIDocument.Document).OfClass(typeof(Grid))
                .Cast<Grid>().Where(x => x.Curve is Line).ToList();
        }

        /// <summary>
        /// Writes into each element's parameter the name of the nearest grid that runs parallel to
        /// the element's location line in plan. Returns the elements marked; an element with no
        /// such grid, or no location line, is left as it is.
        /// </summary>
        public List<Element> SetLocationMarks(List<Element> elements, string parameterName)
        {
            var marked = new List<Element>();
            foreach (var element in elements)
            {
                if (!(element.GetLocationCurveCurve() is Line line))
                {
                    continue;
                }
                XYZ direction = new XYZ(line.Direction.X, line.Direction.Y, 0);
                XYZ middle = (line.GetEndPoint(0) + line.GetEndPoint(1)) / 2;
                var grid = _grids
                    .Where(x => !direction.IsZeroLength() && System.Math.Abs(direction.CrossProduct(((Line)x.Curve).Direction).Z) < 1e-6)
                    .OrderBy(x => Line.CreateUnbound(new XYZ(x.Curve.GetEndPoint(0).X, x.Curve.GetEndPoint(0).Y, middle.Z), ((Line)x.Curve).Direction).Distance(middle))
                    .FirstOrDefault();
                if (grid != null)
                {
                    element.SetParameterValue(parameterName, grid.Name);
                    marked.Add(element);
                }
            }
            return marked;
        }
    }
}
