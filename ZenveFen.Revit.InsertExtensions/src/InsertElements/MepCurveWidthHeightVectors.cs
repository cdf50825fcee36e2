using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.InsertElements
{
    public static class MepCurveWidthHeightVectors
    {
        /// <summary>
        /// The cross-section axes of the curve's first connector (X: width, Y: height), each turned to
        /// point the positive way (up, or else to positive X, then Y); null without connectors.
        /// </summary>
        public static MepCurveWHVectors GetMepCurveWHVectorsByPositiveDirection(MEPCurve mepCurve)
        {
            Connector connector = mepCurve.ConnectorManager?.Connectors.Cast<Connector>().FirstOrDefault();
            if (connector == null)
            {
                return null;
            }

            Transform system = connector.CoordinateSystem;
            return new MepCurveWHVectors(ToPositive(system.BasisX), ToPositive(system.BasisY));
        }

        private static XYZ ToPositive(XYZ vector)
        {
            double[] order = { vector.Z, vector.X, vector.Y };
            double first = order.FirstOrDefault(c => System.Math.Abs(c) > 1e-9);
            return first < 0 ? vector.Negate() : vector;
        }
    }
}
