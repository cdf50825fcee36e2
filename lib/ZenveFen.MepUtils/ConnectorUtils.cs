using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.MepUtils
{
    /// <summary>
    /// Finding and joining the MEP connectors of a document at a point.
    /// </summary>
    public static class ConnectorUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The connectors of the document's pipes, ducts, trays, conduits and fittings that lie
        /// at the point and are not connected yet.
        /// </summary>
        public static List<Connector> GetConnectorsAtPoint(this Document document, XYZ point)
        {
            return GetConnectors(document)
                .Where(c => !c.IsConnected && c.Origin.DistanceTo(point) < Tolerance)
                .ToList();
        }

        /// <summary>
        /// Connects the open connectors at the point to each other, two by two.
        /// </summary>
        public static void ConnectAtPoint(this Document document, XYZ point)
        {
            List<Connector> open = GetConnectorsAtPoint(document, point);
            for (int i = 0; i + 1 < open.Count; i += 2)
            {
                open[i].ConnectTo(open[i + 1]);
            }
        }

        internal static IEnumerable<Connector> GetConnectors(Document document)
        {
            foreach (Element element in new FilteredElementCollector(document).WhereElementIsNotElementType())
            {
                ConnectorManager manager = GetConnectorManager(element);
                if (manager == null) continue;
                foreach (Connector connector in manager.Connectors) yield return connector;
            }
        }

        internal static ConnectorManager GetConnectorManager(Element element)
        {
            if (element is MEPCurve curve) return curve.ConnectorManager;
            if (element is FamilyInstance instance) return instance.MEPModel?.ConnectorManager;
            return null;
        }


        /// <summary>
        /// Of the connectors, the one nearest the point; null when there are none.
        /// </summary>
        public static Connector GetConnectorNearest(IEnumerable<Connector> connectors, XYZ point)
        {
            return connectors.OrderBy(c => c.Origin.DistanceTo(point)).FirstOrDefault();
        }
    }
}
