// Stand-in for Autodesk.Revit.DB.MEPCurve (Revit API): a pipe, duct, cable tray or conduit along its
// location curve, with a connector at each end.
namespace Autodesk.Revit.DB
{
    public class MEPCurve : Element
    {
        private ConnectorManager _connectorManager;

        public ConnectorManager ConnectorManager =>
            _connectorManager ?? (_connectorManager = new ConnectorManager(this, new[] { new Connector(this, 0), new Connector(this, 1) }));

        /// <summary>A copy has connectors of its own, joined to nothing.</summary>
        internal override Element CopyStandIn()
        {
            MEPCurve copy = (MEPCurve)base.CopyStandIn();
            copy._connectorManager = null;
            return copy;
        }
    }
}
