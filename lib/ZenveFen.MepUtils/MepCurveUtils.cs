using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.MepUtils
{
    /// <summary>
    /// Pipes, ducts, cable trays and conduits and what is joined to them.
    /// </summary>
    public static class MepCurveUtils
    {
        /// <summary>
        /// The elements joined along the curve through its in-curve connectors, each with the
        /// connector pair that joins it.
        /// </summary>
        public static List<ConnectorConnectedToElementConnector> GetMepCurvesSideElementsWithInCurveConnectorType(this MEPCurve curve)
        {
            var result = new List<ConnectorConnectedToElementConnector>();
            foreach (Connector connector in curve.ConnectorManager.Connectors)
            {
                if (connector.ConnectorType != ConnectorType.Curve) continue;
                foreach (Connector other in connector.AllRefs)
                {
                    if (other.Owner.Id != curve.Id) result.Add(new ConnectorConnectedToElementConnector(connector, other));
                }
            }
            return result;
        }

        /// <summary>
        /// True when the union has two connectors, both joined and of the curve's shape;
        /// connectors receives them.
        /// </summary>
        public static bool CheckUnionConnectors(ref FamilyInstance union, MEPCurve curve, ref List<Connector> connectors)
        {
            ConnectorManager manager = union?.MEPModel?.ConnectorManager;
            if (manager == null) return false;
            connectors = manager.Connectors.Cast<Connector>().ToList();
            ConnectorProfileType shape = curve.ConnectorManager.Connectors.Cast<Connector>().First().Shape;
            return connectors.Count == 2 && connectors.All(c => c.IsConnected && c.Shape == shape);
        }
    }
}
