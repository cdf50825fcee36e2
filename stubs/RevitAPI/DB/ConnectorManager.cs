// Stand-in for Autodesk.Revit.DB.ConnectorManager (Revit API): the connectors of an element.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Copies the connectors once; each Connectors read wraps that copy.
    /// </summary>
    public class ConnectorManager
    {
        private readonly List<Connector> _connectors;

        internal ConnectorManager(Element owner, IEnumerable<Connector> connectors)
        {
            Owner = owner;
            _connectors = new List<Connector>(connectors);
        }

        public Element Owner { get; }
        public ConnectorSet Connectors => new ConnectorSet(_connectors);
    }
}
