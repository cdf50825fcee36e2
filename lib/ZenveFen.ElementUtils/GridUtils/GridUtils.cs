using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.GridUtils
{
    public static class GridUtils
    {
        /// <summary>
        /// A grid and the vertical plane it stands in (through its line).
        /// </summary>
        public class GridPlane
        {
            public GridPlane(Grid grid)
            {
                Grid = grid;
                Line line = grid.Curve as Line;
                GridsPlane = Plane.CreateByNormalAndOrigin(line.Direction.CrossProduct(XYZ.BasisZ).Normalize(), line.GetEndPoint(0));
            }

            public Grid Grid { get; }

            public Plane GridsPlane { get; }
        }
    }
}
