/*
 * Widens the user's part selection in the Revit document to related parts on the same
 * compound-structure layers, then replaces the selection with the result. SelectPartsByLayer works
 * per host of the selected parts' root parts. The level and project variants first map host type
 * ids to the layers of the selected parts. They then scan hosts on the same levels, or in the
 * whole document, for those layers. An optional predicate narrows the result to parts that match a
 * selected part in size, exclusion state and material. Every path returns Succeeded, even when
 * nothing was found and the selection is left unchanged.
 */
using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Host;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Select
{
    public class PartSelectionManager
    {
        private readonly UIDocument _uiDoc;

        public PartSelectionManager(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public Result SelectPartsByLayer(bool onlyIdentical = false)
        {
            List<Part> selectedParts = _uiDoc.GetSelectedElementsOrPrompt(new NonFramedMainLayerPartSelectionFilter(),
                Ac.Mui.Localization.GetString("messageSelectPart")).Cast<Part>().ToList();

            // Each selected part is reduced to its top-most parent part and deduplicated by id, so
            // pieces split from one original lead to a single host lookup.
            List<Part> partsRoots = selectedParts.Select(PartUtilities.GetPartsMostParentPart)
                .DistinctByExt(x => x.Id)
                .ToList();

            if (partsRoots.Any())
            {
                List<Element> elements = new List<Element>();

                // Here matching is by element id only, and it is checked against the originally
                // selected parts, not the roots.
                Func<Part, Part, bool> identicalPredicate = (part, part1) => part.Id == part1.Id;

                var assemblies = partsRoots.Select(PartUtilities.GetPartsHost)
                    .Where(x => x != null)
                    .DistinctByExt(x => x.Id);

                foreach (var assembly in assemblies)
                {
                    var layersWithParts = AssemblyPartsByConfigUtilities.GetLayersWithPartsBinding(
                        new FramingHost(assembly));

                    // When a layer entry contains any selected part, all parts of that entry are
                    // added, not only the selected ones.
                    elements.AddRange(layersWithParts.Where(layerWithParts =>
                            layerWithParts.Item2.Any(x => selectedParts.Any(y => identicalPredicate(y, x)))
                        ).Select(x => x.Item2)
                        .SelectMany(x => x));
                }

                // The same part could be collected more than once, so it is deduplicated by id
                // before being passed to SelectElements.
                elements = elements.DistinctByExt(x => x.Id).ToList();

                _uiDoc.SelectElements(elements);
            }

            return Result.Succeeded;
        }

        public Result SelectPartsByLayerInLevel(bool onlyIdentical = false)
        {
            List<Part> selectedParts = _uiDoc.GetSelectedElementsOrPrompt(new NonFramedMainLayerPartSelectionFilter(),
                Ac.Mui.Localization.GetString("messageSelectPart")).Cast<Part>().ToList();

            if (selectedParts.Any())
            {
                // The map is keyed by the parent host's type id, so any other host of the same
                // type is searched for the same layers.
                Dictionary<ElementId, List<CompoundStructureLayerInfo>> requiredLayersByHostType =
                    GetNeededLayersByWallType(selectedParts);

                // The map is empty when no selected part resolves to a layer; the current
                // selection is then left as it was.
                if (requiredLayersByHostType.Any())
                {
                    Func<Part, Part, bool> identicalPredicate = GetPartsIsIdenticalPredicate(onlyIdentical);
            
                    List<Element> elements = new List<Element>();

                    // Each distinct level is queried once, however many selected parts sit on it.
                    var levelsId = selectedParts.DistinctByExt(x => x.LevelId)
                        .Select(x => x.LevelId);

                    foreach (var levelId in levelsId)
                    {
                        WallsInLevelProvider wallsInLevelProvider = new WallsInLevelProvider(levelId);

                        var wallsInLevel = wallsInLevelProvider.Provide(_uiDoc.Document);

                        foreach (var host in wallsInLevel)
                        {
                            // Hosts whose type does not appear in the map are skipped without
                            // reading their layers.
                            if (requiredLayersByHostType.ContainsKey(host.GetTypeId()))
                            {
                                var layersWithParts =
                                    AssemblyPartsByConfigUtilities.GetLayersWithPartsBinding(new FramingHost(host));

                                foreach (var layer in requiredLayersByHostType[host.GetTypeId()])
                                {
                                    // Layers are compared with EqualsTo rather than by reference.
                                    // For example, with onlyIdentical false, every part on the
                                    // matching layer is kept. With onlyIdentical true, a part is
                                    // kept only if it equals at least one selected part in length,
                                    // height, thickness, exclusion state and material.
                                    elements.AddRange(layersWithParts.Where(layerWithParts =>
                                                layerWithParts.Item1.EqualsTo(layer)
                                            ).Select(x => x.Item2)
                                            .SelectMany(x => x)
                                            .Where(x => selectedParts.Any(y => identicalPredicate(y, x)))
                                    );
                                }
                            }
                        }
                    }

                    elements = elements.DistinctByExt(x => x.Id).ToList();

                    _uiDoc.SelectElements(elements);
                }
            }

            return Result.Succeeded;
        }

        public Result SelectPartsByLayerInProject(bool onlyIdentical = false)
        {
            List<Part> selectedParts = _uiDoc.GetSelectedElementsOrPrompt(new NonFramedMainLayerPartSelectionFilter(),
                Ac.Mui.Localization.GetString("messageSelectPart")).Cast<Part>().ToList();

            if (selectedParts.Any())
            {
                Dictionary<ElementId, List<CompoundStructureLayerInfo>> requiredLayersByHostType =
                    GetNeededLayersByWallType(selectedParts);

                if (requiredLayersByHostType.Any())
                {
                    Func<Part, Part, bool> identicalPredicate = GetPartsIsIdenticalPredicate(onlyIdentical);

                    List<Element> elements = new List<Element>();

                    // This works like the level variant, but every non-type host element in the
                    // document of a valid frame host category is a candidate.
                    WallsInProjectProvider wallsInProjectProvider = new WallsInProjectProvider();

                    var wallsInProject = wallsInProjectProvider.Provide(_uiDoc.Document);

                    foreach (var host in wallsInProject)
                    {
                        if (requiredLayersByHostType.ContainsKey(host.GetTypeId()))
                        {
                            var layersWithParts =
                                AssemblyPartsByConfigUtilities.GetLayersWithPartsBinding(new FramingHost(host));

                            foreach (var layer in requiredLayersByHostType[host.GetTypeId()])
                            {
                                elements.AddRange(layersWithParts.Where(layerWithParts =>
                                            layerWithParts.Item1.EqualsTo(layer)
                                        ).Select(x => x.Item2)
                                        .SelectMany(x => x)
                                        .Where(x => selectedParts.Any(y => identicalPredicate(y, x)))
                                );
                            }
                        }
                    }

                    elements = elements.DistinctByExt(x => x.Id).ToList();

                    _uiDoc.SelectElements(elements);
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Parts whose layer cannot be found are skipped, and layers already listed under a type
        /// (by EqualsTo) are not added again. Example: two parts on layer L1 and one on layer L2,
        /// all on walls of type A, give A → [L1, L2].
        /// </summary>
        private static Dictionary<ElementId, List<CompoundStructureLayerInfo>> GetNeededLayersByWallType(
            List<Part> selectedParts)
        {
            Dictionary<ElementId, List<CompoundStructureLayerInfo>> requiredLayersByHostType =
                new Dictionary<ElementId, List<CompoundStructureLayerInfo>>();

            foreach (var selectedPart in selectedParts)
            {
                FramingHost host = new FramingHost(selectedPart);

                CompoundStructureLayerInfo layerOfPart =
                    FramingPartUtils.GetPartLayer(host, selectedPart);

                if(layerOfPart is null)
                    continue;

                ElementId wTid = host.ParentHost.GetTypeId();

                if (!requiredLayersByHostType.ContainsKey(wTid))
                {
                    requiredLayersByHostType.Add(wTid, new List<CompoundStructureLayerInfo>()
                        { layerOfPart }
                    );
                }
                else if (!requiredLayersByHostType[wTid].Any(x => x.EqualsTo(layerOfPart)))
                {
                    requiredLayersByHostType[wTid].Add(layerOfPart);
                }
            }

            return requiredLayersByHostType;
        }

        /// <summary>
        /// Without onlyIdentical the predicate accepts every pair. With it, lengths, heights and
        /// thicknesses are compared with IsDoublesEqual, and the exclusion flag and material id are
        /// compared exactly.
        /// </summary>
        private Func<Part, Part, bool> GetPartsIsIdenticalPredicate(bool onlyIdentical)
        {
            if (!onlyIdentical)
            {
                return (part, part1) => true;
            }

            return (part, part1) => PartUtilities.GetPartLength(part).IsDoublesEqual(PartUtilities.GetPartLength(part1))
                                    && PartUtilities.GetPartHeight(part)
                                        .IsDoublesEqual(PartUtilities.GetPartHeight(part1))
                                    && PartUtilities.GetPartThickness(part)
                                        .IsDoublesEqual(PartUtilities.GetPartThickness(part1))
                                    && PartUtilities.IsPartExcluded(part) == (PartUtilities.IsPartExcluded(part1))
                                    && PartUtilities.GetPartMaterialId(part) ==
                                    PartUtilities.GetPartMaterialId(part1);
        }
    }

    /// <summary>
    /// Collects elements on the given level whose categories come from the valid frame host types.
    /// </summary>
    public class WallsInLevelProvider : IValueProvider<Document, IEnumerable<Element>>
    {
        private readonly ElementId _levelId;

        public WallsInLevelProvider(ElementId levelId)
        {
            _levelId = levelId;
        }

        public IEnumerable<Element> Provide(Document doc)
        {
            ElementLevelFilter levelFilter = new ElementLevelFilter(_levelId);

            ElementMulticategoryFilter categoryFilter = new ElementMulticategoryFilter(
                HostObjectUtilities.GetBuiltInCategoriesFromHostObjectType(ValidFrameHostTypes.GetValidFrameHostTypes()));

            var hosts = new FilteredElementCollector(doc)
                .WherePasses(categoryFilter)
                .WherePasses(levelFilter);

            return hosts;
        }
    }

    /// <summary>
    /// Collects every non-type element in the document whose category comes from the valid frame
    /// host types.
    /// </summary>
    public class WallsInProjectProvider : IValueProvider<Document, IEnumerable<Element>>
    {
        public IEnumerable<Element> Provide(Document doc)
        {
            ElementMulticategoryFilter categoryFilter = new ElementMulticategoryFilter(
                HostObjectUtilities.GetBuiltInCategoriesFromHostObjectType(ValidFrameHostTypes.GetValidFrameHostTypes()));

            var hosts = new FilteredElementCollector(doc)
                .WherePasses(categoryFilter)
                .WhereElementIsNotElementType();

            return hosts;
        }
    }

    /// <summary>
    /// Reports two parts as equal whenever both are non-null. A null on either side gives false.
    /// </summary>
    public class PartEqualityProvider
    {
        public bool IsEqual(Part part1, Part part2)
        {
            if (part1 is null || part2 is null)
            {
                return false;
            }

            return true;
        }
    }
}
