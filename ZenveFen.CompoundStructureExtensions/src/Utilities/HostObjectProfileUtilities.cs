using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.ElementUtils;

namespace ZenveFen.CompoundStructureExtensions.Utilities
{
    /// <summary>
    /// The layers of hosts (walls, floors, roofs) as their types' compound structures give them.
    /// </summary>
    public static class HostObjectProfileUtilities
    {
        /// <summary>Set by the framing tool while it reads a host's layers.</summary>
        public static bool IsFramingTool { get; set; }

        /// <summary>
        /// The layers of the host's type, from the exterior side inwards. For a wall each layer gets
        /// its centre line: the wall's location line moved towards the exterior or interior to the
        /// middle of the layer; for a floor or roof, its middle line moved so from its top. A curtain
        /// wall, whose type has no compound structure, has the curtain wall stack of layers.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetAllLayers(this HostObject host)
        {
            if (host.IsCurtainWall())
                return CompoundStructureLayerInfo.GetDummyCurtainWallCompoundStructureLayerInfo(((Wall)host).WallType, (Wall)host);
            Curve locationCurve = (host?.Location as LocationCurve)?.Curve;
            XYZ exterior = (host as Wall)?.Orientation;
            if (host is CeilingAndFloor || host is RoofBase)
                locationCurve = GetMiddleLine(host, out exterior);
            return GetLayers(host.GetHostObjectType(), locationCurve, exterior);
        }

        /// <summary>
        /// A floor's or roof's line as a wall's location line is: along the bottom edge of its largest
        /// top face, from left to right (across the slope, the frame's left to right), halfway through
        /// the host's thickness; its exterior is the top face's normal. Null without a top face.
        /// </summary>
        private static Curve GetMiddleLine(HostObject host, out XYZ exterior)
        {
            exterior = null;
            PlanarFace top = HostObjectUtils.GetTopFaces(host).Select(r => host.GetGeometryObjectFromReference(r)).OfType<PlanarFace>()
                .OrderByDescending(f => f.Area).FirstOrDefault();
            if (top == null) return null;
            exterior = top.FaceNormal;
            XYZ bottomToTop = host.GetHostObjectBottomToTopVector();
            XYZ leftToRight = bottomToTop.CrossProduct(exterior).Normalize();
            List<XYZ> corners = top.GetEdgesAsCurveLoops().SelectMany(l => l).Select(c => c.GetEndPoint(0)).ToList();
            double left = corners.Min(p => p.DotProduct(leftToRight)), bottom = corners.Min(p => p.DotProduct(bottomToTop));
            XYZ start = corners[0] + leftToRight * (left - corners[0].DotProduct(leftToRight)) + bottomToTop * (bottom - corners[0].DotProduct(bottomToTop))
                - exterior * (host.GetThickness() / 2);
            return Line.CreateBound(start, start + leftToRight * (corners.Max(p => p.DotProduct(leftToRight)) - left));
        }

        /// <summary>The layers of the type (a curtain wall type's, the curtain wall stack), from the exterior side inwards, without centre lines.</summary>
        public static List<CompoundStructureLayerInfo> GetAllLayers(HostObjAttributes hostType) => (hostType as WallType)?.Kind == WallKind.Curtain
            ? CompoundStructureLayerInfo.GetDummyCurtainWallCompoundStructureLayerInfo((WallType)hostType, null) : GetLayers(hostType, null, null);

        public static List<CompoundStructureLayerInfo> GetAllLayersOfElement(HostObject host) => GetAllLayers(host);

        /// <summary>The layers of the host's type inside its core boundary, from the exterior side inwards.</summary>
        public static List<CompoundStructureLayerInfo> GetCoreLayers(HostObject host) => GetAllLayers(host).FindAll(x => x.IsInCoreBoundary);

        /// <summary>
        /// The host's structural core layer: of the core layers, those with the structure function
        /// (or all of them when none has it), the thickest; or, when asked, the one nearest the
        /// exterior or the interior. Null for a host without core layers.
        /// </summary>
        public static CompoundStructureLayerInfo GetCoreLayer(this HostObject host, bool preferExteriorLayer = false, bool preferInteriorLayer = false)
        {
            List<CompoundStructureLayerInfo> core = GetCoreLayers(host);
            List<CompoundStructureLayerInfo> structural = core.FindAll(x => x.Layer?.Function == MaterialFunctionAssignment.Structure);
            List<CompoundStructureLayerInfo> candidates = structural.Count > 0 ? structural : core;
            if (candidates.Count == 0) return null;
            if (preferExteriorLayer) return candidates.First();
            if (preferInteriorLayer) return candidates.Last();
            return candidates.OrderByDescending(x => x.Layer?.Width ?? 0).First();
        }

        public static Curve GetCoreLayerCurve(this HostObject host) => GetCoreLayerCurve(host, out _);

        /// <summary>
        /// The centre line of the host's core and its width, and whether the host has a core.
        /// </summary>
        public static Curve GetCoreLayerCurve(this HostObject host, ref double coreWidth, ref bool isCore)
        {
            Curve curve = GetCoreLayerCurve(host, out coreWidth);
            isCore = curve != null;
            return curve;
        }

        /// <summary>
        /// The centre line of the host's core (its location line moved to the middle of the core
        /// layers), with the core's width; null and 0 for a host without a location line or core.
        /// </summary>
        public static Curve GetCoreLayerCurve(this HostObject host, out double coreWidth)
        {
            coreWidth = 0;
            Curve locationCurve = (host?.Location as LocationCurve)?.Curve;
            XYZ exterior = (host as Wall)?.Orientation;
            List<CompoundStructureLayerInfo> core = GetCoreLayers(host);
            if (locationCurve == null || exterior == null || core.Count == 0) return null;
            double coreStart = core[0].DistanceFromExternalToCenter - core[0].Layer.Width / 2;
            foreach (CompoundStructureLayerInfo layer in core)
                coreWidth += layer.Layer.Width;
            double toCoreMiddle = coreStart + coreWidth / 2;
            return locationCurve.CreateTransformed(Transform.CreateTranslation(exterior.Multiply(core[0].WallThickness / 2 - toCoreMiddle)));
        }

        /// <summary>
        /// The parts of each layer: a part belongs to the layer whose centre line its middle lies
        /// nearest to, measured across the host (square to the bottom-to-top direction and to the
        /// line), and within half the layer's width. Each layer comes once, with no parts when none
        /// belongs to it; layers without a centre line get none.
        /// </summary>
        public static List<Tuple<CompoundStructureLayerInfo, List<Part>>> BindLayersWithParts(List<CompoundStructureLayerInfo> layers, List<Part> parts, XYZ bottomToTop)
        {
            var result = layers.Select(l => Tuple.Create(l, new List<Part>())).ToList();
            XYZ up = bottomToTop?.Normalize() ?? XYZ.BasisZ;
            foreach (var part in parts ?? new List<Part>())
            {
                XYZ middle = GetMiddle(part);
                if (middle == null)
                    continue;
                Tuple<CompoundStructureLayerInfo, List<Part>> nearest = null;
                double nearestDistance = double.MaxValue;
                foreach (var layer in result)
                {
                    var line = layer.Item1.CenterCurve as Line;
                    if (line == null)
                        continue;
                    XYZ offset = middle - line.GetEndPoint(0);
                    XYZ across = offset - line.Direction * offset.DotProduct(line.Direction);
                    across = across - up * across.DotProduct(up);
                    double distance = across.GetLength();
                    if (distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        nearest = layer;
                    }
                }
                if (nearest != null && nearestDistance <= nearest.Item1.Layer.Width / 2 + 1e-6)
                    nearest.Item2.Add(part);
            }
            return result;
        }

        private static XYZ GetMiddle(Part part)
        {
            var box = part.get_BoundingBox(null);
            return box == null ? null : (box.Min + box.Max) / 2;
        }

        private static List<CompoundStructureLayerInfo> GetLayers(HostObjAttributes hostType, Curve locationCurve, XYZ exterior)
        {
            var result = new List<CompoundStructureLayerInfo>();
            CompoundStructure structure = hostType?.GetCompoundStructure();
            if (structure == null) return result;
            double width = structure.GetWidth();
            double fromExterior = 0;
            IList<CompoundStructureLayer> layers = structure.GetLayers();
            for (int i = 0; i < layers.Count; i++)
            {
                double toLayerMiddle = fromExterior + layers[i].Width / 2;
                Curve centre = null;
                if (locationCurve != null && exterior != null)
                    centre = locationCurve.CreateTransformed(Transform.CreateTranslation(exterior.Multiply(width / 2 - toLayerMiddle)));
                bool inCore = i >= structure.GetFirstCoreLayerIndex() && i <= structure.GetLastCoreLayerIndex();
                bool beforeCore = i < structure.GetFirstCoreLayerIndex();
                result.Add(new CompoundStructureLayerInfo(layers[i], centre, width, toLayerMiddle, inCore, beforeCore, inCore && i == structure.StructuralMaterialIndex) { LayerIndex = i });
                fromExterior += layers[i].Width;
            }
            return result;
        }
    }
}
