using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.MepUtils
{
    /// <summary>
    /// An element attached along an MEP curve: the curve's in-curve connector and the element's
    /// connector joined to it.
    /// </summary>
    public class ConnectorConnectedToElementConnector
    {
        public ConnectorConnectedToElementConnector(Connector curveConnector, Connector elementConnector)
        {
            CurveConnector = curveConnector;
            ElementConnector = elementConnector;
        }

        public Connector CurveConnector { get; }
        public Connector ElementConnector { get; }

        /// <summary>
        /// Where the attached element joins the curve: the in-curve connector's place on the curve's
        /// location line.
        /// </summary>
        public XYZ OriginOnParentLocation =>
            ((LocationCurve)CurveConnector.Owner.Location).Curve.Project(CurveConnector.Origin).XYZPoint;

        public void Disconect()
        {
            if (ElementConnector.IsConnectedTo(CurveConnector)) ElementConnector.DisconnectFrom(CurveConnector);
        }

        /// <summary>
        /// Joins each attached element again to the in-curve connector at its place on the piece of
        /// the split curve nearest to it.
        /// </summary>
        public static void Reconnect(List<ConnectorConnectedToElementConnector> attached, List<Element> pieces)
        {
            foreach (ConnectorConnectedToElementConnector item in attached)
            {
                XYZ point = item.ElementConnector.Origin;
                MEPCurve piece = pieces.OfType<MEPCurve>()
                    .Where(p => p.IsValidObject && p.Location is LocationCurve)
                    .OrderBy(p => ((LocationCurve)p.Location).Curve.Distance(point))
                    .FirstOrDefault();
                if (piece == null) continue;
                Connector connector = piece.ConnectorManager.Connectors.Cast<Connector>()
                    .FirstOrDefault(c => c.ConnectorType == ConnectorType.Curve && c.Origin.DistanceTo(point) < 1e-6);
                if (connector != null) item.ElementConnector.ConnectTo(connector);
            }
        }
    }
}
