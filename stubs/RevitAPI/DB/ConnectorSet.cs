// Stand-in for Autodesk.Revit.DB.ConnectorSet (Revit API): a set of connectors.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ConnectorSet : IEnumerable
    {
        private readonly List<Connector> _connectors;

        /// <summary>
        /// Copies the given connectors; unlike Revit, whose ConnectorSet has a public constructor,
        /// callers cannot create one.
        /// </summary>
        internal ConnectorSet(IEnumerable<Connector> connectors)
        {
            _connectors = new List<Connector>(connectors);
        }

        public int Size => _connectors.Count;
        public bool IsEmpty => _connectors.Count == 0;
        public IEnumerator GetEnumerator() => _connectors.GetEnumerator();
    }
}
