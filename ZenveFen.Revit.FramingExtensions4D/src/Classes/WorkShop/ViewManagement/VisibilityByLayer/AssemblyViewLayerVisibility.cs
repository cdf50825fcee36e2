/*
 * Works out which Revit elements to hide in an assembly view so that only a chosen frame layer,
 * and the layers that go with it, stay visible. GetElementsToHide is the entry point: sheathing
 * layer types go to GetElementsToHideForSheathingLayers, all others to
 * GetElementsToHideOlderVersion. Both read the host type's ordered layer list from its link info,
 * pair layers with their parts through GetLayersInAssemblyAndTheirParts and strip membrane layers.
 * Top and left section views then use per-layer-type hide maps built by
 * GetElementsToHideByLayerType and GetNeededLayers. Front and back views walk the layer list to
 * choose the layers to keep, then hide the frame beams and parts of every other layer. Each stage
 * swallows exceptions and returns what it has gathered so far, so a failure shows up as fewer
 * hidden elements rather than as an error.
 */
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer
{
    /// <summary>
    /// Holds one wall's frames and assembly and answers, for each view configuration, which
    /// elements must be hidden. The two hide maps are rebuilt on every call, so results from one
    /// call are never reused by the next.
    /// </summary>
    public class AssemblyViewLayerVisibility : IAssemblyViewLayerElementVisibility
    {
        /// <summary>
        /// Read only when every kept layer is a sheathing type, to add the assembly's
        /// connected-wall links to the hidden set. It may be null, in which case that step is
        /// skipped.
        /// </summary>
        private readonly AssemblyInstance _assembly;

        /// <summary>
        /// Supplies the host, its document and the frames whose beams are hidden or kept.
        /// </summary>
        private WallAndFrames MainFrame { get; set; }
        /// <summary>
        /// Maps each layer type to the elements to hide when that type is viewed from the top or
        /// the left, replaced on each such call.
        /// </summary>
        private Dictionary<FrameLayerType, List<Element>> ElementsToHide { get; set; } = new Dictionary<FrameLayerType, List<Element>>();
        /// <summary>
        /// Same as ElementsToHide but built from the reversed layer list, for views looking from
        /// the opposite side.
        /// </summary>
        private Dictionary<FrameLayerType, List<Element>> ElementsToHideInversed { get; set; } = new Dictionary<FrameLayerType, List<Element>>();



        public AssemblyViewLayerVisibility(WallAndFrames mainFrame, AssemblyInstance assembly)
        {
            _assembly = assembly;
            MainFrame = mainFrame;
        }

        /// <summary>
        /// Builds one hide list per layer type that exists in the host type. The result is never
        /// null: if there is no link info, or anything throws, an empty or partial dictionary is
        /// returned and callers then find no key.
        /// </summary>
        private Dictionary<FrameLayerType, List<Element>> GetElementsToHideByLayerType(AssemblyViewConfigItem config, bool inversed = false)
        {
            var result = new Dictionary<FrameLayerType, List<Element>>();
            try
            {
                var existningType = MainFrame.FrameHost.ParentHost.GetHostObjectType();
                var linkInfo = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetLinkInfo(existningType);
                if (linkInfo != null)
                {
                    linkInfo.Update(existningType);
                    var sheetingLayersVM = new List<HostObjectLayerConfigVM>();

                    var allParts = new List<Part>();



                    // Each tuple pairs a layer that goes into the assembly with the parts bound to
                    // it; GetNeededLayers hides these parts for the layers it does not keep.
                    var sheetingParts = GetLayersInAssemblyAndTheirParts(linkInfo, out sheetingLayersVM, out allParts);

                    // Reverses the layer list in place, so the walk in GetNeededLayers meets
                    // layers from the opposite face first and picks its neighbours from that side.
                    if (inversed)
                        linkInfo.LayerInfo.Reverse();

                    for (var index = 0; index < linkInfo.LayerInfo.Count; index++)
                    {
                        var item = linkInfo.LayerInfo[index];
                        // Index -1 is passed for the layer lookup; layers that are not found in
                        // the type get no entry.
                        var csl = item.FindInType(existningType, -1);
                        if (csl == null)
                            continue;

                        // A type that occurs more than once is computed only once, since
                        // GetNeededLayers already handles every entry of that type in one pass.
                        if (!result.ContainsKey(item.FramingLayerType))
                        {
                            result.Add(item.FramingLayerType, GetNeededLayers(item.FramingLayerType, linkInfo.LayerInfo, existningType, sheetingParts, allParts, config));
                        }
                    }

                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Two passes. The first walks the ordered list and builds framingSet, the layers kept
        /// visible with frameLayerType. The second hides the frame beams and bound parts of every
        /// layer not in that set. Example: list [B framing, IsExteriorFromCore true; C core
        /// boundary; D framing, false; E sheathing, false] for framing. B is kept and sets
        /// isInSideCoreFound. C is a boundary, so it is kept and sets both flags. D is the second
        /// target (index 2 == expectedCount) after the boundary, so the walk breaks. E is never
        /// reached, so E is hidden.
        /// </summary>
        private List<Element> GetNeededLayers(FrameLayerType frameLayerType, List<HostObjectLayerConfigVM> list, HostObjAttributes hostType, List<Tuple<CompoundStructureLayerInfo, List<Part>>> sheetingParts, List<Part> allParts, AssemblyViewConfigItem config)
        {
            var reslt = new List<Element>();
            var framingSet = new List<CompoundStructureLayerInfo>();

            try
            {
                // The two flags record whether target entries exist with IsExteriorFromCore false
                // and with it true; the matching "found" flags are set once such an entry has been
                // met.
                var framingOutsideCore = list.Any(x => x.FramingLayerType == frameLayerType && x.IsExteriorFromCore == false);
                var framingInsideCore = list.Any(x => x.FramingLayerType == frameLayerType && x.IsExteriorFromCore == true);
                var isOutSideCoreFound = false;
                var isInSideCoreFound = false;

                var expectedCount = 0;

                if (framingOutsideCore)
                    expectedCount++;
                if (framingInsideCore)
                    expectedCount++;
                // Counts every entry of the target type; the walk may stop only once all of them
                // have been met and a core boundary has been passed.
                expectedCount = list.Count(x => x.FramingLayerType == frameLayerType);
                var index = 0;
                var wasCoreFound = new List<HostObjectLayerConfigVM>();
                var isBoundaryFound = false;
                foreach (var item in list)
                {
                    var csl = item.FindInType(hostType, -1);
                    // Target entries are always kept. A boundary target skips the flag updates and
                    // the early stop.
                    if (item.FramingLayerType == frameLayerType)
                    {
                        index++;
                        framingSet.Add(csl);
                        wasCoreFound.Add(item);
                        if (item.IsInCoreBoundary)
                            continue;



                        if (framingOutsideCore && !item.IsExteriorFromCore)
                        {
                            isOutSideCoreFound = true;
                        }
                        if (framingInsideCore && item.IsExteriorFromCore)
                        {
                            isInSideCoreFound = true;
                        }
                        if (index == expectedCount && isBoundaryFound)
                            break;

                        continue;
                    }
                    // Once a target with IsExteriorFromCore false has been met, every later
                    // non-target layer with that flag false is also kept.
                    if (!item.IsExteriorFromCore && isOutSideCoreFound)
                    {
                        framingSet.Add(csl);
                        wasCoreFound.Add(item);
                    }
                    else
                    {
                        // A core-boundary layer is always kept. It marks both sides as found for
                        // whichever side has targets, so the layers beyond it on that side are
                        // kept too.
                        if (item.IsInCoreBoundary)
                        {
                            isBoundaryFound = true;

                            framingSet.Add(csl);

                            wasCoreFound.Add(item);
                            if (framingInsideCore)
                            {
                                isInSideCoreFound = true;
                            }
                            if (framingOutsideCore)
                            {
                                isOutSideCoreFound = true;
                            }

                            if (index == expectedCount && isBoundaryFound)
                                break;

                            continue;
                        }
                        // A non-target layer with IsExteriorFromCore true is kept only after a
                        // target on that side has been met; earlier ones stay out of framingSet
                        // and are hidden.
                        if (item.IsExteriorFromCore && isInSideCoreFound)
                        {
                            framingSet.Add(csl);

                            wasCoreFound.Add(item);
                        }
                    }

                }
                // Second pass: every list entry that LayerComparer does not match to a kept layer
                // has its frames and parts hidden.
                foreach (var item in list)
                {
                    var sheeting = item;
                    if (framingSet.Any(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, sheeting, x)))
                        continue;
                    var csl = item.FindInType(hostType, -1);
                    // Frames are matched to the layer through their LayerInfo, and all their beams
                    // (the true flag) go into the hide list.
                    var totalFrames = MainFrame.Frames.FindAll(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, x.LayerInfo, csl));
                    if (totalFrames.Any())
                        reslt.AddRange(totalFrames.SelectMany(x => x.GetAllFrameBeams(MainFrame.FrameHost.Document, true)));

                    // Each part lookup has its own try, so a failure for one layer does not lose
                    // the beams or parts already collected for the others.
                    try
                    {
                        var csls = sheetingParts.Find(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, sheeting, x.Item1));
                        if (csls?.Item2?.Count > 0)
                            reslt.AddRange(csls.Item2);
                    }
                    catch { }
                }
            }
            catch
            {
            }
            return reslt;
        }

        /// <summary>
        /// Dispatches on the configured layer type and turns any exception into an empty list, so
        /// callers always get a list back.
        /// </summary>
        public List<Element> GetElementsToHide(AssemblyViewConfigItem config)
        {
            try
            {
                if (FrameLayerTypeUtils.IsSheathing(config.LayerType))
                {
                    return GetElementsToHideForSheathingLayers(config);
                }

                return GetElementsToHideOlderVersion(config);
            }
            catch
            {

            }
            return new List<Element>();
        }


        /// <summary>
        /// Used for non-sheathing layer types. Top and left views read the per-type hide maps.
        /// Front and back views keep the target layer plus one neighbouring layer and hide
        /// everything else. Any other view type leaves framingSet empty, so nothing is hidden.
        /// </summary>
        private List<Element> GetElementsToHideOlderVersion(AssemblyViewConfigItem config)
        {

            var reslt = new List<Element>();

            try
            {
                var assemblyViewType = config.AssemblieViewType;
                var layerType = config.LayerType;
                var existningType = MainFrame.FrameHost.ParentHost.GetHostObjectType();
                var linkInfo = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetLinkInfo(existningType);
                // If link info is null, the layer walks below throw on their first access and the
                // outer catch returns the empty list.
                if (linkInfo != null)
                {
                    linkInfo.Update(existningType);
                }

                var sheetingLayersVM = new List<HostObjectLayerConfigVM>();

                var allParts = new List<Part>();



                var sheetingParts = GetLayersInAssemblyAndTheirParts(linkInfo, out sheetingLayersVM, out allParts);

                // Membrane layers are removed from the list before the walks, so they never count
                // as a neighbour of the target layer.
                RemoveMembraneLayersToNotInterfareWEithVisibility(linkInfo);

                if (AssemblyViewTypeUtiltes.IsTopBasedViewByFrameHost(assemblyViewType) || AssemblyViewTypeUtiltes.IsLeftBasedView(assemblyViewType)) //It means we are showing the wall in section (section is not based on 3d viw on whole assembly plan)
                {
                    // Looking from the top or the left uses the map built in list order; the
                    // opposite direction uses the reversed map.
                    if (AssemblyViewTypeUtiltes.IsTopBasedViewFromTopByFrameHost(assemblyViewType) || AssemblyViewTypeUtiltes.IsLeftBasedViewFromLeft(assemblyViewType))
                    {
                        ElementsToHide = GetElementsToHideByLayerType(config);
                        if (ElementsToHide == null)
                            return reslt;
                        if (FrameLayerTypeUtils.IsSheathing(layerType))
                        {
                            // Here the key is not checked first: a missing layer type makes the
                            // indexer throw, and the outer catch returns the empty result.
                            var result = ElementsToHide[layerType].ToList();

                            // Viewing Sheeting2 also hides everything the Sheathing map hides. The
                            // two lists are appended, so an element may appear twice.
                            if (layerType == FrameLayerType.Sheeting2 && ElementsToHide.ContainsKey(FrameLayerType.Sheathing))
                                result.AddRange(ElementsToHide[FrameLayerType.Sheathing]);

                            return result;
                        }
                        return ElementsToHide[layerType];
                    }
                    ElementsToHideInversed = GetElementsToHideByLayerType(config, true);
                    if (ElementsToHideInversed == null)
                        return reslt;
                    // The reversed map is checked for the key, so a missing type gives an empty
                    // list without going through the exception path.
                    if (!ElementsToHideInversed.ContainsKey(layerType))
                        return reslt;
                    // In this branch the Sheathing merge depends only on the layer being
                    // Sheeting2, not on the IsSheathing test used in the other branch.
                    if (layerType == FrameLayerType.Sheeting2)
                    {
                        var result = ElementsToHideInversed[layerType].ToList();

                        if (ElementsToHideInversed.ContainsKey(FrameLayerType.Sheathing))
                            result.AddRange(ElementsToHideInversed[FrameLayerType.Sheathing]);


                        return result;
                    }
                    return ElementsToHideInversed[layerType];
                }

                // The layers whose frames and parts stay visible; everything else that is matched
                // to a layer gets hidden.
                var framingSet = new List<CompoundStructureLayerInfo>();
                // Walks from the first layer. Only the first entry of the target type is handled,
                // because every path through it breaks out of the loop.
                if (AssemblyViewTypeUtiltes.IsFrontBasedViewFromFrontByFrameHost(assemblyViewType))
                {
                    for (var index = 0; index < linkInfo.LayerInfo.Count; index++)
                    {
                        var item = linkInfo.LayerInfo[index];
                        // config.LayerNumber picks which occurrence of the layer to match here;
                        // neighbouring layers are looked up with the default.
                        var csl = item.FindInType(existningType, config.LayerNumber);
                        if (csl == null)
                            continue;

                        if (item.FramingLayerType == layerType)
                        {
                            framingSet.Add(csl);
                            if (item.IsInCoreBoundary)
                                break;

                            // An exterior target keeps the next layer inward. If that layer is
                            // sheathing, the walk instead searches onward for the first framing
                            // layer.
                            if (item.IsExteriorFromCore)
                            {
                                if (index + 1 >= linkInfo.LayerInfo.Count)
                                    break;

                                var nextLayer = linkInfo.LayerInfo[index + 1];
                                var nextCsl = nextLayer.FindInType(existningType);
                                if (nextCsl == null)
                                    break;

                                if (FrameLayerTypeUtils.IsSheathing(nextLayer.FramingLayerType))
                                {
                                    var isBoundaryByPassed = false;
                                    for (var index2 = index + 1; index2 < linkInfo.LayerInfo.Count; index2++)
                                    {
                                        if (linkInfo.LayerInfo[index2].IsInCoreBoundary)
                                            isBoundaryByPassed = true;

                                        var csl2 = linkInfo.LayerInfo[index2].FindInType(existningType);
                                        if (csl2 == null)
                                            continue;

                                        // Once a core-boundary layer has been passed, the first
                                        // non-boundary layer after it lies beyond the core, so the
                                        // search stops there. Example: [F1 framing, S1 sheathing,
                                        // C boundary, F2 framing] from F1 gives S1 (not framing),
                                        // then C, then stops at F2, so only F1 (and C if it is
                                        // framing) is kept.
                                        var isChangingDirection = isBoundaryByPassed && !linkInfo.LayerInfo[index2].IsInCoreBoundary;
                                        if (isChangingDirection)
                                            break;

                                        if (FrameLayerTypeUtils.IsFraming(linkInfo.LayerInfo[index2].FramingLayerType))
                                        {
                                            framingSet.Add(csl2);
                                            break;
                                        }
                                    }
                                    break;
                                }
                                framingSet.Add(nextCsl);
                                break;
                            }
                            // A target that is not exterior keeps the layer just before it; at
                            // index 0 there is none and only the target is kept.
                            if (index - 1 < 0)
                                break;

                            var previousCsl = linkInfo.LayerInfo[index - 1].FindInType(existningType);
                            if (previousCsl == null)
                                break;

                            framingSet.Add(previousCsl);
                            break;
                        }
                    }
                }
                else if (AssemblyViewTypeUtiltes.IsFrontBasedViewFromBackByFrameHost(assemblyViewType))
                {
                    // Mirror of the front walk. It runs from the last layer, an interior target
                    // searches backward, and an exterior target keeps the layer after it.
                    for (var index = linkInfo.LayerInfo.Count - 1; index >= 0; index--)
                    {
                        var item = linkInfo.LayerInfo[index];
                        var csl = item.FindInType(existningType);
                        if (csl == null)
                            continue;

                        if (item.FramingLayerType == layerType)
                        {
                            framingSet.Add(csl);
                            if (item.IsInCoreBoundary)
                                break;

                            if (!item.IsExteriorFromCore)
                            {
                                if (index - 1 < 0)
                                    break;

                                // Same sheathing rule as the front walk, but searching toward the
                                // start of the list.
                                var isPreviousSheathing = FrameLayerTypeUtils.IsSheathing(linkInfo.LayerInfo[index - 1].FramingLayerType);
                                var previousCsl = linkInfo.LayerInfo[index - 1].FindInType(existningType);
                                if (isPreviousSheathing)
                                {
                                    var isBoundaryByPassed = false;
                                    for (var index2 = index - 1; index2 >= 0; index2--)
                                    {
                                        if (linkInfo.LayerInfo[index2].IsInCoreBoundary)
                                            isBoundaryByPassed = true;
                                        var csl2 = linkInfo.LayerInfo[index2].FindInType(existningType);
                                        if (csl2 == null)
                                            continue;

                                        var isChangingDirection = isBoundaryByPassed && !linkInfo.LayerInfo[index2].IsInCoreBoundary;
                                        if (isChangingDirection)
                                            break;

                                        if (FrameLayerTypeUtils.IsFraming(linkInfo.LayerInfo[index2].FramingLayerType))
                                        {
                                            framingSet.Add(csl2);
                                            break;
                                        }
                                    }
                                    break;
                                }
                                framingSet.Add(previousCsl);
                                break;
                            }


                            if (index + 1 >= linkInfo.LayerInfo.Count)
                                break;

                            var nextCsl = linkInfo.LayerInfo[index + 1].FindInType(existningType);
                            if (nextCsl == null)
                                break;

                            framingSet.Add(nextCsl);
                            break;
                        }
                    }
                }
                // An empty set means no target was found or the view type matched no branch; the
                // result then stays empty and nothing is hidden.
                if (framingSet.Count > 0)
                {
                    // Every frame whose layer is not in the kept set has all its beams hidden.
                    foreach (var frame in MainFrame.Frames)
                    {

                        var isFrameInTheList = framingSet.Any(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, frame.LayerInfo, x));
                        if (!isFrameInTheList)
                            reslt.AddRange(frame.GetAllFrameBeams(MainFrame.FrameHost.Document, true));
                    }
                    // Parts are hidden per layer in sheetingLayersVM unless that layer is kept;
                    // layers without bound parts add nothing.
                    if (sheetingParts != null && sheetingParts.Count > 0)
                    {
                        foreach (var sheeting in sheetingLayersVM)
                        {

                            if (framingSet.Any(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, sheeting, x))) continue;
                            var csls = sheetingParts.Find(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, sheeting, x.Item1));

                            if (csls?.Item2?.Count > 0)
                                reslt.AddRange(csls.Item2);
                        }
                    }
                }
            }
            catch
            {
            }

            return reslt;
        }

        /// <summary>
        /// Removes, in place, every entry whose layer function is Membrane. The null-conditional
        /// chain makes entries with missing layer data compare unequal, so they stay. A null
        /// argument throws and is silently ignored.
        /// </summary>
        private static void RemoveMembraneLayersToNotInterfareWEithVisibility(Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo existningType)
        {
            try
            {
                existningType.LayerInfo.RemoveAll(x=>x?.TmpLayerInfo?.Layer?.Function == MaterialFunctionAssignment.Membrane);
            }
            catch { }
            
        }

        /// <summary>
        /// Sheathing variant of GetElementsToHideOlderVersion. The top and left branches are the
        /// same. In front and back views it keeps every layer in the search direction up to where
        /// the walk crosses past the core, not just one neighbour, and records their types in
        /// layersWereUsed.
        /// </summary>
        private List<Element> GetElementsToHideForSheathingLayers(AssemblyViewConfigItem config)
        {
            var reslt = new List<Element>();

            try
            {
                var assemblyViewType = config.AssemblieViewType;
                var layerType = config.LayerType;
                var existningType = MainFrame.FrameHost.ParentHost.GetHostObjectType();
                var linkInfo = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetLinkInfo(existningType);
                if (linkInfo != null)
                {
                    linkInfo.Update(existningType);
                }

                var sheetingLayersVM = new List<HostObjectLayerConfigVM>();

                var allParts = new List<Part>();



                var sheetingParts = GetLayersInAssemblyAndTheirParts(linkInfo, out sheetingLayersVM, out allParts);

                RemoveMembraneLayersToNotInterfareWEithVisibility(linkInfo);

                if (AssemblyViewTypeUtiltes.IsTopBasedViewByFrameHost(assemblyViewType) || AssemblyViewTypeUtiltes.IsLeftBasedView(assemblyViewType)) //It means we are showing the wall in section (section is not based on 3d viw on whole assembly plan)
                {
                    if (AssemblyViewTypeUtiltes.IsTopBasedViewFromTopByFrameHost(assemblyViewType) || AssemblyViewTypeUtiltes.IsLeftBasedViewFromLeft(assemblyViewType))
                    {
                        ElementsToHide = GetElementsToHideByLayerType(config);
                        if (ElementsToHide == null)
                            return reslt;
                        if (FrameLayerTypeUtils.IsSheathing(layerType))
                        {
                            var result = ElementsToHide[layerType].ToList();

                            if (layerType == FrameLayerType.Sheeting2 && ElementsToHide.ContainsKey(FrameLayerType.Sheathing))
                                result.AddRange(ElementsToHide[FrameLayerType.Sheathing]);

                            return result;
                        }
                        return ElementsToHide[layerType];
                    }
                    ElementsToHideInversed = GetElementsToHideByLayerType(config, true);
                    if (ElementsToHideInversed == null)
                        return reslt;
                    if (!ElementsToHideInversed.ContainsKey(layerType))
                        return reslt;
                    if (layerType == FrameLayerType.Sheeting2)
                    {
                        var result = ElementsToHideInversed[layerType].ToList();

                        if (ElementsToHideInversed.ContainsKey(FrameLayerType.Sheathing))
                            result.AddRange(ElementsToHideInversed[FrameLayerType.Sheathing]);


                        return result;
                    }
                    return ElementsToHideInversed[layerType];
                }

                var framingSet = new List<CompoundStructureLayerInfo>();
                // Parallel to framingSet; it is used to test whether only sheathing layers remain
                // visible.
                var layersWereUsed = new List<FrameLayerType>();
                if (AssemblyViewTypeUtiltes.IsFrontBasedViewFromFrontByFrameHost(assemblyViewType))
                {
                    for (var index = 0; index < linkInfo.LayerInfo.Count; index++)
                    {
                        var item = linkInfo.LayerInfo[index];
                        var csl = item.FindInType(existningType, config.LayerNumber);
                        if (csl == null)
                            continue;

                        if (item.FramingLayerType == layerType)
                        {
                            framingSet.Add(csl);
                            layersWereUsed.Add(item.FramingLayerType);
                            if (item.IsInCoreBoundary)
                                break;

                            if (item.IsExteriorFromCore)
                            {
                                if (index + 1 >= linkInfo.LayerInfo.Count)
                                    break;

                                // Keeps each found layer after an exterior target until the walk
                                // leaves the core boundary. Example: [S1 target, S2, C boundary,
                                // F] keeps S1, S2 and C, and stops at F.
                                var isBoundaryByPassed = false;
                                for (var index2 = index + 1; index2 < linkInfo.LayerInfo.Count; index2++)
                                {
                                    if (linkInfo.LayerInfo[index2].IsInCoreBoundary)
                                        isBoundaryByPassed = true;

                                    var csl2 = linkInfo.LayerInfo[index2].FindInType(existningType);
                                    if (csl2 == null)
                                        continue;

                                    var isChangingDirection = isBoundaryByPassed && !linkInfo.LayerInfo[index2].IsInCoreBoundary;
                                    if (isChangingDirection)
                                        break;

                                    framingSet.Add(csl2);
                                    layersWereUsed.Add(linkInfo.LayerInfo[index2].FramingLayerType);
                                }
                                break;
                            }
                            // An interior target keeps every found layer before it, walking
                            // backward with the same core-boundary stop.
                            if (index - 1 < 0)
                                break;

                            var isBoundaryByPassed2 = false;
                            for (var index3 = index - 1; index3 >= 0; index3--)
                            {
                                if (linkInfo.LayerInfo[index3].IsInCoreBoundary)
                                    isBoundaryByPassed2 = true;
                                var csl3 = linkInfo.LayerInfo[index3].FindInType(existningType);
                                if (csl3 == null)
                                    continue;


                                var isChangingDirection = isBoundaryByPassed2 && !linkInfo.LayerInfo[index3].IsInCoreBoundary;
                                if (isChangingDirection)
                                    break;

                                framingSet.Add(csl3);
                                layersWereUsed.Add(linkInfo.LayerInfo[index3].FramingLayerType);
                            }
                            break;
                        }
                    }
                }
                else if (AssemblyViewTypeUtiltes.IsFrontBasedViewFromBackByFrameHost(assemblyViewType))
                {
                    for (var index = linkInfo.LayerInfo.Count - 1; index >= 0; index--)
                    {
                        var item = linkInfo.LayerInfo[index];
                        var csl = item.FindInType(existningType);
                        if (csl == null)
                            continue;

                        if (item.FramingLayerType == layerType)
                        {
                            framingSet.Add(csl);
                            layersWereUsed.Add(item.FramingLayerType);
                            if (item.IsInCoreBoundary)
                                break;

                            if (!item.IsExteriorFromCore)
                            {
                                if (index - 1 >= linkInfo.LayerInfo.Count)
                                    break;

                                // At index 0 this loop starts at -1 and does not run, so only the
                                // target itself is kept.
                                var isBoundaryByPassed = false;
                                for (var index2 = index - 1; index2 >= 0; index2--)
                                {
                                    if (linkInfo.LayerInfo[index2].IsInCoreBoundary)
                                        isBoundaryByPassed = true;
                                    var csl2 = linkInfo.LayerInfo[index2].FindInType(existningType);
                                    if (csl2 == null)
                                        continue;

                                    var isChangingDirection = isBoundaryByPassed && !linkInfo.LayerInfo[index2].IsInCoreBoundary;
                                    if (isChangingDirection)
                                        break;

                                    framingSet.Add(csl2);
                                    layersWereUsed.Add(linkInfo.LayerInfo[index2].FramingLayerType);
                                }
                                break;
                            }


                            // Exterior target in the back walk: keeps the layers after it, again
                            // stopping past the core boundary.
                            if (index + 1 >= linkInfo.LayerInfo.Count)
                                break;

                            var isBoundaryByPassed3 = false;
                            for (var index3 = index + 1; index3 < linkInfo.LayerInfo.Count; index3++)
                            {
                                if (linkInfo.LayerInfo[index3].IsInCoreBoundary)
                                    isBoundaryByPassed3 = true;

                                var csl3 = linkInfo.LayerInfo[index3].FindInType(existningType);
                                if (csl3 == null)
                                    continue;


                                var isChangingDirection = isBoundaryByPassed3 && !linkInfo.LayerInfo[index3].IsInCoreBoundary;
                                if (isChangingDirection)
                                    break;

                                framingSet.Add(csl3);
                                layersWereUsed.Add(linkInfo.LayerInfo[index3].FramingLayerType);
                            }
                            break;
                        }
                    }
                }
                if (framingSet.Count > 0)
                {
                    // layersWereUsed is filled in step with framingSet, so it is non-empty here.
                    // If all kept layer types are sheathing, the assembly elements that
                    // BeamCreator.IsLinkToConnectedWall selects are hidden as well.
                    if (layersWereUsed.All(x => FrameLayerTypeUtils.IsSheathing(x)) && _assembly != null)
                    {
                        reslt.AddRange(AssemblyUtils.GetAllAssemblyElements(_assembly).Where(BeamCreator.IsLinkToConnectedWall));
                    }
                    foreach (var frame in MainFrame.Frames)
                    {

                        var isFrameInTheList = framingSet.Any(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, frame.LayerInfo, x));
                        if (!isFrameInTheList)
                            reslt.AddRange(frame.GetAllFrameBeams(MainFrame.FrameHost.Document, true));
                    }
                    // Parts of sheeting layers that are not kept are added to the hidden elements,
                    // exactly as in the older variant.
                    if (sheetingParts != null && sheetingParts.Count > 0)
                    {
                        foreach (var sheeting in sheetingLayersVM)
                        {

                            if (framingSet.Any(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, sheeting, x))) continue;
                            var csls = sheetingParts.Find(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, sheeting, x.Item1));

                            if (csls?.Item2?.Count > 0)
                                reslt.AddRange(csls.Item2);
                        }
                    }
                }
            }
            catch
            {
            }

            return reslt;
        }



        /// <summary>
        /// Asks FrameAssemblyUtilities which layers go into the assembly, which also sets
        /// sheetingLayersVM. It then binds all of the host's parts to the host's layers (ordered by
        /// BottomToTop) and keeps only the pairs for those layers. Both out lists are set before
        /// the try, so callers get empty lists when nothing applies or a step throws.
        /// </summary>
        private List<Tuple<CompoundStructureLayerInfo, List<Part>>> GetLayersInAssemblyAndTheirParts(Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo existningType, out List<HostObjectLayerConfigVM> sheetingLayersVM, out List<Part> allParts)
        {
            allParts = new List<Part>();
            var result = new List<Tuple<CompoundStructureLayerInfo, List<Part>>>();
            sheetingLayersVM = new List<HostObjectLayerConfigVM>();
            try
            {
                // The lookup passes the host type a second time, freshly read, next to the link
                // info.
                var layerToAddList = FrameAssemblyUtilities.GetLayersToAddToAssembly(existningType,
                    MainFrame.FrameHost.ParentHost.GetHostObjectType(), out sheetingLayersVM);
                if (layerToAddList != null && layerToAddList.Count > 0)
                {
                    //Now we need to find the parts associated with the sheetings that will be added to the current Assembly
                    allParts = AssemblyPartsByConfigUtilities.GetAllParts(MainFrame.FrameHost.ParentHost);
                    if (allParts != null && allParts.Count > 0)
                    {
                        var allLayers = HostObjectProfileUtilities.GetAllLayers(MainFrame.FrameHost.ParentHost);
                        var preResult = HostObjectProfileUtilities.BindLayersWithParts(allLayers, allParts, MainFrame.FrameHost.Fv.BottomToTop);
                        foreach (var layerToAdd in layerToAddList)
                        {
                            try
                            {
                                // Takes the first bound pair whose layer EqualsTo the wanted
                                // layer. A layer with no bound pair is skipped, and a throwing
                                // comparison drops only that layer.
                                var toAdd = preResult.Find(x => x.Item1.EqualsTo(layerToAdd));
                                if (toAdd != null)
                                    result.Add(toAdd);
                            }
                            catch { }
                        }
                    }
                }
            }
            catch
            {

            }

            return result;
        }
    }
}
