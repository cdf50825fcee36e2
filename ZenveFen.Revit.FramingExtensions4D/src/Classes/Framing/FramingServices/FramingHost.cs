using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// An element framed by the add-in: a wall, floor or roof, or a part divided from one. The frame
    /// data is stored on the element itself (DirectFrameHost); its directions and type come from the
    /// host it stands in (ParentHost: the element itself, or the host the part was divided from).
    /// </summary>
    public class FramingHost
    {
        private FrameVectors _fv;

        public FramingHost(Element element)
        {
            DirectFrameHost = element;
            ParentHost = FindParentHost(element);
        }

        /// <summary>The element that holds the frame data.</summary>
        public Element DirectFrameHost { get; }

        /// <summary>The wall, floor or roof that the element is, or that the part was divided from.</summary>
        public HostObject ParentHost { get; }

        public Document Document => DirectFrameHost.Document;

        public string UniqueId => DirectFrameHost.UniqueId;

        /// <summary>
        /// The directions of the frame, those of the parent host; a truss (which the CNC export frames
        /// by its members) runs left to right along its location line and rises upwards. Read once.
        /// </summary>
        public FrameVectors Fv => _fv ?? (_fv = DirectFrameHost is Autodesk.Revit.DB.Structure.Truss ? TrussVectors() : new FrameVectors(ParentHost));

        private FrameVectors TrussVectors()
        {
            XYZ leftToRight = ((DirectFrameHost.Location as LocationCurve).Curve as Line).Direction;
            return FrameVectors.Create(leftToRight.CrossProduct(XYZ.BasisZ), leftToRight, XYZ.BasisZ);
        }

        public bool IsPart() => DirectFrameHost is Part;

        public bool IsFloorRoof() => ParentHost is CeilingAndFloor || ParentHost is RoofBase;

        /// <summary>
        /// The face of the framed element that faces along the frame's normal, on which openings are
        /// found. With byCurrentLayerProfile and a plane, the face of the element's faces along the
        /// normal that lies nearest to the plane (the plane of the layer framed).
        /// </summary>
        public Face GetFaceForOpeningAnalysis(bool byCurrentLayerProfile = false, Plane layerPlane = null)
        {
            XYZ normal = Fv.Normal;
            List<PlanarFace> faces = DirectFrameHost.get_Geometry(new Options()).OfType<Solid>()
                .SelectMany(s => s.Faces.OfType<PlanarFace>())
                .Where(f => Math.Abs(Math.Abs(f.FaceNormal.DotProduct(normal)) - 1) < 1e-6)
                .ToList();
            if (byCurrentLayerProfile && layerPlane != null)
                return faces.OrderBy(f => Math.Abs((f.Origin - layerPlane.Origin).DotProduct(normal))).FirstOrDefault();
            return faces.Where(f => f.FaceNormal.DotProduct(normal) > 0).OrderByDescending(f => f.Area).FirstOrDefault();
        }

        /// <summary>
        /// The angle between the frame's plane and the horizontal: 0 for a wall, the slope of a floor
        /// or roof.
        /// </summary>
        public double GetFrameHostSlope()
        {
            if (!IsFloorRoof()) return 0;
            double angle = Fv.Normal.AngleTo(XYZ.BasisZ);
            return angle > Math.PI / 2 ? Math.PI - angle : angle;
        }

        /// <summary>
        /// True for a floor whose top was shape-edited (its upper faces do not all lie flat) while it
        /// is framed flat, its frame's normal pointing straight up.
        /// </summary>
        public bool IsSlabShapeEditedAndFrameHorizontally()
        {
            if (!(ParentHost is CeilingAndFloor) || !Fv.Normal.IsAlmostEqualTo(XYZ.BasisZ)) return false;
            return ParentHost.get_Geometry(new Options()).OfType<Solid>()
                .SelectMany(s => s.Faces.OfType<PlanarFace>())
                .Any(f => f.FaceNormal.Z > 1e-9 && !f.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ));
        }

        /// <summary>
        /// For a part merged from parts of several hosts, the hosts other than the parent host; empty
        /// for anything else.
        /// </summary>
        public List<Element> GetMergedParentHostsWithoutMain()
        {
            var hosts = new List<Element>();
            if (DirectFrameHost is Part part) CollectSourceHosts(part, hosts);
            return hosts.Where(h => h.Id != ParentHost?.Id).GroupBy(h => h.Id).Select(g => g.First()).ToList();
        }

        /// <summary>The inserts (doors, windows, openings) of the merged hosts other than the parent host.</summary>
        public List<ElementId> GetMergedParentHostsWithoutMainInserts() =>
            GetMergedParentHostsWithoutMain().OfType<HostObject>()
                .SelectMany(h => h.FindInserts(true, false, false, false))
                .ToList();

        private static HostObject FindParentHost(Element element)
        {
            Element current = element;
            while (current is Part part)
            {
                LinkElementId source = part.GetSourceElementIds().FirstOrDefault();
                current = source == null ? null : part.Document.GetElement(source.HostElementId);
            }
            return current as HostObject;
        }

        private void CollectSourceHosts(Part part, List<Element> hosts)
        {
            foreach (LinkElementId source in part.GetSourceElementIds())
            {
                Element element = part.Document.GetElement(source.HostElementId);
                if (element is Part sourcePart) CollectSourceHosts(sourcePart, hosts);
                else if (element != null) hosts.Add(element);
            }
        }
    }
}
