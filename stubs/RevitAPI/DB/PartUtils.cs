// Stand-in for Autodesk.Revit.DB.PartUtils (Revit API): makes parts from elements, divides parts along
// curves and merges parts. A wall whose type has layers gives a part for each layer; any other element one
// part with its geometry. A part is divided by each sketch line that runs across it from side to side
// (the line in the sketch plane, the division square to that plane); the stand-in divides by curves only,
// not by the intersecting references.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class PartUtils
    {
        private const double Tolerance = 1e-6;

        public static void CreateParts(Document document, ICollection<ElementId> hostIds)
        {
            document.EnsureModifiable();
            foreach (ElementId hostId in hostIds)
            {
                Element host = document.GetElement(hostId);
                if (host == null || GetAssociatedPartMaker(document, hostId) != null) continue;
                var maker = new PartMaker(new[] { hostId }, null);
                document.AddElement(maker);
                foreach (var layer in LayerGeometries(host))
                {
                    var part = new Part(new[] { hostId }) { PartMaker = maker, Category = new Category(BuiltInCategory.OST_Parts), LevelId = host.LevelId };
                    part.SetGeometry(layer.Key);
                    if (layer.Value != ElementId.InvalidElementId) part.SetMaterialIds(layer.Value);
                    part.AddParameter(new Parameter(BuiltInParameter.DPART_ORIGINAL_CATEGORY_ID, StorageType.ElementId, host.Category?.Id ?? ElementId.InvalidElementId));
                    part.AddParameter(new Parameter(BuiltInParameter.DPART_BASE_ELEMENT_ID, StorageType.ElementId, hostId));
                    part.AddParameter(new Parameter(BuiltInParameter.DPART_EXCLUDED, StorageType.Integer, 0));
                    document.AddElement(part);
                }
            }
        }

        /// <summary>The maker that made parts from the element, or that divides it; null when there is none.</summary>
        public static PartMaker GetAssociatedPartMaker(Document document, ElementId elementId) =>
            new FilteredElementCollector(document).OfClass(typeof(PartMaker)).Cast<PartMaker>().FirstOrDefault(m => m.HasSource(elementId));

        /// <summary>The parts made from the element (a host or a part).</summary>
        public static ICollection<ElementId> GetAssociatedParts(Document document, ElementId elementId, bool includePartsWithAssociatedParts, bool includeAllChildren)
        {
            var result = new List<ElementId>();
            var parents = new Queue<ElementId>(new[] { elementId });
            while (parents.Count > 0)
            {
                ElementId parent = parents.Dequeue();
                foreach (Part part in new FilteredElementCollector(document).OfClass(typeof(Part)).Cast<Part>()
                             .Where(p => p.GetSourceElementIds().Any(s => s.HostElementId == parent)))
                {
                    bool hasChildren = GetAssociatedPartMaker(document, part.Id) != null;
                    if (!hasChildren || includePartsWithAssociatedParts) result.Add(part.Id);
                    if (includeAllChildren && hasChildren) parents.Enqueue(part.Id);
                }
            }
            return result;
        }

        /// <summary>Parts can be divided when each is a part that is not divided already and has geometry.</summary>
        public static bool ArePartsValidForDivide(Document document, ICollection<ElementId> elementIds) =>
            elementIds.Count > 0 && elementIds.All(id => document.GetElement(id) is Part part
                                                          && GetAssociatedPartMaker(document, id) == null
                                                          && part.get_Geometry(new Options()).OfType<Solid>().Any());

        public static PartMaker DivideParts(Document document, ICollection<ElementId> elementIdsToDivide,
            ICollection<ElementId> intersectingReferenceIds, IList<Curve> curveArray, ElementId sketchPlaneId)
        {
            document.EnsureModifiable();
            if (!ArePartsValidForDivide(document, elementIdsToDivide))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The elements can't be divided.");
            XYZ sketchNormal = (document.GetElement(sketchPlaneId) as SketchPlane)?.GetPlane()?.Normal
                               ?? throw new Autodesk.Revit.Exceptions.ArgumentException("There is no sketch plane of that id.");
            var method = new PartMakerMethodToDivideVolumes(curveArray);
            var maker = new PartMaker(elementIdsToDivide, method);
            document.AddElement(maker);
            foreach (ElementId id in elementIdsToDivide)
            {
                var part = (Part)document.GetElement(id);
                var cells = new List<KeyValuePair<List<Solid>, List<KeyValuePair<XYZ, double>>>>
                {
                    new KeyValuePair<List<Solid>, List<KeyValuePair<XYZ, double>>>(part.get_Geometry(new Options()).OfType<Solid>().ToList(), new List<KeyValuePair<XYZ, double>>())
                };
                foreach (Line line in curveArray.OfType<Line>())
                {
                    XYZ normal = line.Direction.CrossProduct(sketchNormal).Normalize();
                    double offset = normal.DotProduct(line.GetEndPoint(0));
                    var next = new List<KeyValuePair<List<Solid>, List<KeyValuePair<XYZ, double>>>>();
                    foreach (var cell in cells)
                    {
                        if (!cell.Key.Any(s => CutsAcross(s, line, sketchNormal)))
                        {
                            next.Add(cell);
                            continue;
                        }
                        next.Add(Side(cell, normal, offset));
                        next.Add(Side(cell, normal.Negate(), -offset));
                    }
                    cells = next.Where(c => c.Key.Count > 0).ToList();
                }
                foreach (var cell in cells)
                {
                    var child = new Part(new[] { id })
                    {
                        PartMaker = maker, Category = part.Category, DividedFrom = part, DivisionSides = cell.Value,
                    };
                    foreach (Parameter parameter in part.Parameters) child.AddParameter(parameter.CopyStandIn());
                    child.SetMaterialIds(part.GetMaterialIds(false).ToArray());
                    document.AddElement(child);
                }
            }
            return maker;
        }

        public static PartMakerMethodToDivideVolumes GetPartMakerMethodToDivideVolumeFW(PartMaker partMaker) => partMaker?.DivideMethod;

        /// <summary>Parts can be merged when there are at least two, each a part that is not divided already.</summary>
        public static bool ArePartsValidForMerge(Document document, ICollection<ElementId> partIds) =>
            partIds.Count > 1 && partIds.All(id => document.GetElement(id) is Part && GetAssociatedPartMaker(document, id) == null);

        /// <summary>A part made of the parts given, which it keeps as its sources; its geometry is theirs.</summary>
        public static PartMaker CreateMergedPart(Document document, ICollection<ElementId> partIds)
        {
            document.EnsureModifiable();
            if (!ArePartsValidForMerge(document, partIds))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The parts can't be merged.");
            var maker = new PartMaker(partIds, null);
            document.AddElement(maker);
            var first = (Part)document.GetElement(partIds.First());
            var merged = new Part(partIds) { PartMaker = maker, Category = first.Category };
            merged.SetGeometry(partIds.SelectMany(id => document.GetElement(id).get_Geometry(new Options()).Cast<GeometryObject>()).ToArray());
            foreach (Parameter parameter in first.Parameters) merged.AddParameter(parameter.CopyStandIn());
            merged.SetMaterialIds(first.GetMaterialIds(false).ToArray());
            document.AddElement(merged);
            return maker;
        }

        /// <summary>The solids on one side of a division line, with that side kept.</summary>
        private static KeyValuePair<List<Solid>, List<KeyValuePair<XYZ, double>>> Side(
            KeyValuePair<List<Solid>, List<KeyValuePair<XYZ, double>>> cell, XYZ normal, double offset) =>
            new KeyValuePair<List<Solid>, List<KeyValuePair<XYZ, double>>>(
                cell.Key.Select(s => s.ClipByPlane(normal, offset)).Where(s => s != null).ToList(),
                cell.Value.Concat(new[] { new KeyValuePair<XYZ, double>(normal, offset) }).ToList());

        /// <summary>
        /// Whether the line, moved square to the sketch plane to the middle of the solid, runs across the
        /// solid from side to side: its ends reach past where it enters and leaves.
        /// </summary>
        private static bool CutsAcross(Solid solid, Line line, XYZ sketchNormal)
        {
            List<XYZ> corners = solid.Corners.ToList();
            XYZ centre = corners.Aggregate(XYZ.Zero, (sum, p) => sum + p) / corners.Count;
            XYZ shift = sketchNormal * (centre - line.GetEndPoint(0)).DotProduct(sketchNormal);
            XYZ start = line.GetEndPoint(0) + shift, direction = line.Direction;
            double reach = corners.Max(c => c.DistanceTo(start)) + line.Length;
            Line longLine = Line.CreateBound(start - direction * reach, start + direction * reach);
            var chord = solid.IntersectWithCurve(longLine, new SolidCurveIntersectionOptions());
            if (chord.SegmentCount == 0) return false;
            double enter = (chord.GetCurveSegment(0).GetEndPoint(0) - start).DotProduct(direction);
            double leave = (chord.GetCurveSegment(0).GetEndPoint(1) - start).DotProduct(direction);
            double from = System.Math.Min(enter, leave), to = System.Math.Max(enter, leave);
            return from >= -Tolerance && to <= line.Length + Tolerance;
        }

        /// <summary>The geometry of each part an element makes: the layer slabs of a wall whose type has layers, else the element's own.</summary>
        /// <summary>The geometry of each layer of the host (its whole geometry when it has no layers), with the layer's material.</summary>
        private static IEnumerable<KeyValuePair<GeometryObject[], ElementId>> LayerGeometries(Element host)
        {
            var wall = host as Wall;
            Line line = (wall?.Location as LocationCurve)?.Curve as Line;
            CompoundStructure structure = (host.Document.GetElement(host.GetTypeId()) as HostObjAttributes)?.GetCompoundStructure();
            if (wall == null || line == null || structure == null || structure.LayerCount == 0 || wall.Height <= 0)
            {
                yield return new KeyValuePair<GeometryObject[], ElementId>(host.get_Geometry(new Options()).Cast<GeometryObject>().ToArray(),
                    host.GetMaterialIds(false).FirstOrDefault() ?? ElementId.InvalidElementId);
                yield break;
            }
            Transform transform = Transform.Identity;
            transform.Origin = line.GetEndPoint(0);
            transform.BasisX = line.Direction;
            transform.BasisY = XYZ.BasisZ.CrossProduct(line.Direction).Normalize();
            double exteriorFace = structure.GetWidth() / 2;
            foreach (CompoundStructureLayer layer in structure.GetLayers())
            {
                yield return new KeyValuePair<GeometryObject[], ElementId>(
                    new GeometryObject[] { Solid.CreateBox(new XYZ(0, exteriorFace - layer.Width, 0), new XYZ(line.Length, exteriorFace, wall.Height), transform) },
                    layer.MaterialId ?? ElementId.InvalidElementId);
                exteriorFace -= layer.Width;
            }
        }
    }
}
