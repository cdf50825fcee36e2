// Stand-in for Autodesk.Revit.DB.Connector (Revit API): a point where MEP elements join. An end
// connector of a pipe or duct follows the end of its location curve.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Connector
    {
        private readonly List<Connector> _refs = new List<Connector>();
        private readonly XYZ _origin;
        private readonly int _curveEnd = -1;

        /// <summary>Stand-in: the connector at the given end of its owner's location curve.</summary>
        internal Connector(Element owner, int curveEnd)
        {
            Owner = owner;
            _curveEnd = curveEnd;
            ConnectorType = ConnectorType.End;
        }

        /// <summary>Stand-in: a connector of the element at a fixed point.</summary>
        public Connector(Element owner, ConnectorType connectorType, XYZ origin)
        {
            Owner = owner;
            ConnectorType = connectorType;
            _origin = origin;
        }

        public Element Owner { get; }
        public ConnectorType ConnectorType { get; }
        public ConnectorProfileType Shape { get; set; } = ConnectorProfileType.Round;

        public XYZ Origin => _curveEnd >= 0 ? ((LocationCurve)Owner.Location).Curve.GetEndPoint(_curveEnd) : _origin;

        /// <summary>
        /// Stand-in: at the origin, Z pointing out of the owner along its curve, X across it level (or
        /// along X for a vertical run), Y completing the system; the identity at the origin for a
        /// connector at a fixed point.
        /// </summary>
        public Transform CoordinateSystem
        {
            get
            {
                Transform system = Transform.CreateTranslation(Origin);
                if (_curveEnd < 0)
                {
                    return system;
                }
                Curve curve = ((LocationCurve)Owner.Location).Curve;
                XYZ z = (curve.GetEndPoint(_curveEnd) - curve.GetEndPoint(1 - _curveEnd)).Normalize();
                XYZ x = XYZ.BasisZ.CrossProduct(z);
                x = x.GetLength() < 1e-9 ? XYZ.BasisX : x.Normalize();
                system.BasisX = x;
                system.BasisY = z.CrossProduct(x);
                system.BasisZ = z;
                return system;
            }
        }

        /// <summary>Stand-in: the start connector of a curve is the primary one, its end connector the secondary one.</summary>
        public MEPConnectorInfo GetMEPConnectorInfo() => new MEPConnectorInfo(_curveEnd == 0, _curveEnd == 1);

        public bool IsConnected => _refs.Count > 0;

        public ConnectorSet AllRefs => new ConnectorSet(_refs);

        public bool IsConnectedTo(Connector other) => _refs.Contains(other);

        public void ConnectTo(Connector other)
        {
            if (other == this || IsConnectedTo(other)) throw new Autodesk.Revit.Exceptions.ArgumentException("The connectors are connected already.");
            _refs.Add(other);
            other._refs.Add(this);
        }

        public void DisconnectFrom(Connector other)
        {
            if (!IsConnectedTo(other)) throw new Autodesk.Revit.Exceptions.ArgumentException("The connectors are not connected.");
            _refs.Remove(other);
            other._refs.Remove(this);
        }
    }
}
