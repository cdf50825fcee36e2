using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.PartUtilities
{
    /// <summary>
    /// Reads Revit parts: what they were made from, the parts made from an element, their sizes,
    /// material and state, and takes divisions back.
    /// </summary>
    public static class PartUtilities
    {
        /// <summary>
        /// The planar face of the part's solids that faces the given normal; where several do, the
        /// largest of them. Null when no face of the part faces the normal.
        /// </summary>
        public static PlanarFace GetPartFrontFace(XYZ normal, Part part)
        {
            PlanarFace frontFace = null;
            foreach (var geometryObject in part.get_Geometry(new Options()))
            {
                if (!(geometryObject is Solid solid))
                    continue;
                foreach (Face face in solid.Faces)
                {
                    if (face is PlanarFace planarFace && planarFace.FaceNormal.IsAlmostEqualTo(normal)
                        && (frontFace == null || planarFace.Area > frontFace.Area))
                        frontFace = planarFace;
                }
            }
            return frontFace;
        }

        /// <summary>The part's front face towards the normal; see GetPartFrontFace(normal, part).</summary>
        public static PlanarFace GetPartFrontFace(this Part part, XYZ normal) => GetPartFrontFace(normal, part);

        /// <summary>
        /// Of the faces (in coordinates that the transform places), the planar face that faces the
        /// given normal; where several do, the largest. Null when none does.
        /// </summary>
        public static PlanarFace GetPartFrontFace(this List<Face> faces, Transform transform, XYZ normal)
        {
            return faces.OfType<PlanarFace>()
                .Where(f => transform.OfVector(f.FaceNormal).IsAlmostEqualTo(normal))
                .OrderByDescending(f => f.Area)
                .FirstOrDefault();
        }

        /// <summary>The front face of the part among its faces given; see GetPartFrontFace(faces, transform, normal).</summary>
        public static PlanarFace GetPartFrontFace(this Part part, List<Face> faces, Transform transform, XYZ normal)
        {
            return faces.GetPartFrontFace(transform, normal);
        }

        /// <summary>
        /// The parts in use made from the element (a host or a part), directly or through parts
        /// divided from them: the parts that are not divided further.
        /// </summary>
        public static List<Part> GetAllParts(this Element element)
        {
            if (element?.Document == null)
            {
                return new List<Part>();
            }
            return PartUtils.GetAssociatedParts(element.Document, element.Id, false, true)
                .Select(id => element.Document.GetElement(id) as Part)
                .Where(p => p != null)
                .ToList();
        }

        /// <summary>The parts that the part maker made.</summary>
        public static List<Part> GetParts(this PartMaker partMaker)
        {
            return new FilteredElementCollector(partMaker.Document).OfClass(typeof(Part)).Cast<Part>()
                .Where(p => p.PartMaker?.Id == partMaker.Id)
                .ToList();
        }

        /// <summary>The parts made from the part by dividing it, at any depth.</summary>
        public static List<Part> GetAllPartsHavingSplits(Part part)
        {
            if (part?.Document == null)
            {
                return new List<Part>();
            }
            return PartUtils.GetAssociatedParts(part.Document, part.Id, true, true)
                .Select(id => part.Document.GetElement(id) as Part)
                .Where(p => p != null && IsPartSplitted(p))
                .ToList();
        }

        /// <summary>The part that the part was divided from, through all divisions; the part itself when it wasn't divided.</summary>
        public static Part GetPartsMostParentPart(this Part part)
        {
            var current = part;
            while (current != null)
            {
                var source = GetSource(current) as Part;
                if (source == null)
                {
                    return current;
                }
                current = source;
            }
            return null;
        }

        /// <summary>The element (a host) that the part was first made from; null when there is none.</summary>
        public static Element GetPartsHost(this Part part)
        {
            var mostParent = part.GetPartsMostParentPart();
            return mostParent == null ? null : GetSource(mostParent);
        }

        /// <summary>The host object that the part was first made from; null when it wasn't made from one.</summary>
        public static HostObject GetPartParent(this Part part)
        {
            return part.GetPartsHost() as HostObject;
        }

        /// <summary>True for a part made by dividing another part.</summary>
        public static bool IsPartSplitted(this Part part)
        {
            return GetSource(part) is Part;
        }

        /// <summary>True when the part is excluded from the model.</summary>
        public static bool IsPartExcluded(this Part part)
        {
            return part?.get_Parameter(BuiltInParameter.DPART_EXCLUDED)?.AsInteger() == 1;
        }

        public static ElementId GetPartMaterialId(Part part)
        {
            return part?.GetMaterialIds(false).FirstOrDefault() ?? ElementId.InvalidElementId;
        }

        /// <summary>Makes parts of the host's layers, when it has none yet.</summary>
        public static void CreateParts(HostObject host)
        {
            if (host?.Document == null || PartUtils.GetAssociatedPartMaker(host.Document, host.Id) != null)
            {
                return;
            }
            PartUtils.CreateParts(host.Document, new List<ElementId> { host.Id });
        }

        /// <summary>
        /// Takes back every division of the host's parts: the divided pieces and what divided them
        /// are deleted, so the parts made from the host's layers are whole again.
        /// </summary>
        public static void ResetPartsToOriginal(HostObject host)
        {
            if (host?.Document == null)
            {
                return;
            }
            var doc = host.Document;
            var layerParts = PartUtils.GetAssociatedParts(doc, host.Id, true, false).ToList();
            foreach (var layerPartId in layerParts)
            {
                var maker = PartUtils.GetAssociatedPartMaker(doc, layerPartId);
                if (maker == null)
                {
                    continue;
                }
                var pieces = PartUtils.GetAssociatedParts(doc, layerPartId, true, true).ToList();
                var makers = pieces.Select(id => PartUtils.GetAssociatedPartMaker(doc, id)).Where(m => m != null).Select(m => m.Id).ToList();
                doc.Delete(pieces.Concat(makers).Concat(new[] { maker.Id }).Distinct().ToList());
            }
        }

        /// <summary>
        /// Takes back the divisions that the part came from: the part they started from (its
        /// top-most part) is whole again, its divided pieces and what divided them are deleted. The
        /// callback is given the top-most part, which is returned.
        /// </summary>
        public static Part ResetSinglePart(this Part part, Action<Part> mostTopPart = null)
        {
            var top = part?.GetPartsMostParentPart();
            var doc = top?.Document;
            if (doc == null)
            {
                return part;
            }
            var pieces = PartUtils.GetAssociatedParts(doc, top.Id, true, true).ToList();
            var makers = pieces.Concat(new[] { top.Id })
                .Select(id => PartUtils.GetAssociatedPartMaker(doc, id)).Where(m => m != null).Select(m => m.Id);
            var toDelete = pieces.Concat(makers).Distinct().ToList();
            if (toDelete.Count > 0)
            {
                doc.Delete(toDelete);
            }
            mostTopPart?.Invoke(top);
            return top;
        }

        /// <summary>The part's height: the vertical extent of its solids.</summary>
        public static double GetPartHeight(this Part part)
        {
            var corners = GetCorners(part);
            return corners.Count == 0 ? 0 : corners.Max(p => p.Z) - corners.Min(p => p.Z);
        }

        /// <summary>The part's length: its extent along its host (the wall's line; X for other hosts).</summary>
        public static double GetPartLength(this Part part)
        {
            return GetExtent(part, GetHostDirection(part));
        }

        /// <summary>The part's thickness: its extent across its host, level and square to its length.</summary>
        public static double GetPartThickness(Part part)
        {
            return GetExtent(part, XYZ.BasisZ.CrossProduct(GetHostDirection(part)).Normalize());
        }

        /// <summary>Excludes the part from the model (hide) or takes it back in.</summary>
        public static void HidePart(Part part, bool hide)
        {
            var parameter = part?.get_Parameter(BuiltInParameter.DPART_EXCLUDED);
            if (parameter != null && !parameter.IsReadOnly)
            {
                parameter.Set(hide ? 1 : 0);
            }
        }

        private static Element GetSource(Part part)
        {
            var sourceId = part?.GetSourceElementIds().FirstOrDefault()?.HostElementId;
            return sourceId == null ? null : part.Document?.GetElement(sourceId);
        }

        private static XYZ GetHostDirection(Part part)
        {
            var line = ((part.GetPartsHost() as Wall)?.Location as LocationCurve)?.Curve as Line;
            return line != null ? new XYZ(line.Direction.X, line.Direction.Y, 0).Normalize() : XYZ.BasisX;
        }

        private static double GetExtent(Part part, XYZ direction)
        {
            var corners = GetCorners(part);
            if (corners.Count == 0)
            {
                return 0;
            }
            var values = corners.Select(p => p.DotProduct(direction)).ToList();
            return values.Max() - values.Min();
        }

        private static List<XYZ> GetCorners(Part part)
        {
            var geometry = part?.get_Geometry(new Options());
            if (geometry == null)
            {
                return new List<XYZ>();
            }
            return geometry.OfType<Solid>()
                .SelectMany(s => s.Faces.Cast<Face>())
                .SelectMany(f => f.Triangulate().Vertices)
                .ToList();
        }

        /// <summary>
        /// The material of the part; null when it has none.
        /// </summary>
        public static Material GetPartMaterial(this Part part)
        {
            return part.Document.GetElement(GetPartMaterialId(part)) as Material;
        }
    }
}
