using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Comparers
{
    /// <summary>
    /// Orders edges by the middle of their curves in the model: along the first direction, then
    /// the second, then the third.
    /// </summary>
    public class EdgeAndTransfomByTripleDirectionComparer : IComparer<EdgeAndTransfom>
    {
        private readonly XYZ_ByMultipleDirectionComparer _pointComparer;

        public EdgeAndTransfomByTripleDirectionComparer(XYZ direction, XYZ secondaryDirection, XYZ thirdDirection)
        {
            _pointComparer = new XYZ_ByMultipleDirectionComparer(direction, secondaryDirection, thirdDirection);
        }

        public int Compare(EdgeAndTransfom x, EdgeAndTransfom y)
        {
            return _pointComparer.Compare(x.GetCurveInModelCoordinates().GetMiddlePointOfCurve(), y.GetCurveInModelCoordinates().GetMiddlePointOfCurve());
        }
    }
}
