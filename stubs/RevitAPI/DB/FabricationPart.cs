// Stand-in for Autodesk.Revit.DB.FabricationPart (Revit API): a part of a fabrication service, such
// as a duct or a hanger. The stand-in keeps the rods and ancillaries that the host gives it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FabricationPart : Element
    {
        private readonly List<FabricationAncillaryUsage> _ancillaryUsage = new List<FabricationAncillaryUsage>();
        private ConnectorManager _connectorManager;

        /// <summary>Stand-in: a part along a curve has a connector at each end; other parts have none.</summary>
        public ConnectorManager ConnectorManager =>
            _connectorManager ?? (_connectorManager = new ConnectorManager(this,
                Location is LocationCurve ? new[] { new Connector(this, 0), new Connector(this, 1) } : new Connector[0]));

        /// <summary>
        /// A hanger of the button on the host part, at the connector moved the distance along the part
        /// (into it); Revit attaches it to the structure above when asked, which the stand-in leaves out.
        /// </summary>
        public static FabricationPart CreateHanger(Document document, FabricationServiceButton button, ElementId hostId, Connector connector, double distance, bool attachToStructure)
        {
            document.EnsureModifiable();
            var host = document.GetElement(hostId) as FabricationPart;
            Curve curve = (host?.Location as LocationCurve)?.Curve;
            if (host == null || curve == null || button == null || !button.IsAHanger)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("A hanger needs a hanger button and a part along a curve.");
            }

            XYZ into = connector.Origin.DistanceTo(curve.GetEndPoint(0)) < connector.Origin.DistanceTo(curve.GetEndPoint(1))
                ? (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize()
                : (curve.GetEndPoint(0) - curve.GetEndPoint(1)).Normalize();
            var hanger = new FabricationPart { Location = new LocationPoint(connector.Origin + into * distance) };
            document.AddElement(hanger);
            return hanger;
        }

        /// <summary>Stand-in: the rods of a hanger, as the host placed them; null for a part that is not a hanger.</summary>
        public FabricationRodInfo RodInfo { get; set; }

        /// <summary>The rods of the hanger; a part that is not a hanger throws, as Revit does.</summary>
        public FabricationRodInfo GetRodInfo()
        {
            if (RodInfo == null)
            {
                throw new System.InvalidOperationException("The fabrication part is not a hanger.");
            }
            return RodInfo;
        }

        public IList<FabricationAncillaryUsage> GetPartAncillaryUsage() => _ancillaryUsage.ToList();

        /// <summary>Stand-in: the host adds an ancillary that the part uses.</summary>
        public void AddAncillaryUsage(FabricationAncillaryUsage usage) => _ancillaryUsage.Add(usage);
    }
}
