/*
 * A selection filter that accepts a host object, or a part whose parent host qualifies, when the
 * host's layer configuration has a frame layer that actually contains parts. Verdicts are memoized
 * by UniqueId in a dictionary owned by the filter instance, so repeated AllowElement calls for the
 * same element skip the layer lookup. A positive verdict also pre-accepts every part of that frame
 * layer. AllowReference returns false, so only whole elements pass.
 */
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using ZenveFen.BimCore.Models.BimElement;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using DocumentContainer = ZenveFen.ElementExtentions.DocumentContainer;
using ElementId = Autodesk.Revit.DB.ElementId;
using Element = Autodesk.Revit.DB.Element;
using Part = Autodesk.Revit.DB.Part;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider
{
    /// <summary>
    /// Элемент, который имеет фрагмент, являющийся основным слоем
    /// </summary>
    public class FrameHostObjectMainLayerIsPart : ISelectionFilter
    {
        private DocumentContainer _docH;
        /// <summary>
        /// Maps UniqueId to a verdict, where true means accepted. Entries are never removed, so one
        /// instance keeps the answer it first computed for each element.
        /// </summary>
        private Dictionary<string, bool> _validInvalidCachedElementsDic = new Dictionary<string, bool>();
        public FrameHostObjectMainLayerIsPart(DocumentContainer docH)
        {
            _docH = docH;
        }
        public bool AllowElement(Element elem)
        {
            try
            {
                if (elem != null)
                {
                    // A cache hit returns the stored verdict, including an earlier false, without
                    // reading layers again.
                    if (_validInvalidCachedElementsDic.ContainsKey(elem.UniqueId))
                    {
                        return _validInvalidCachedElementsDic[elem.UniqueId];
                    }

                    //Если мы имеем дело с HostObject а не фрагментом
                    List<LayerWithLayerLinkInfoAndParts> partLayers = null;
                    if (elem is Autodesk.Revit.DB.HostObject)
                    {
                        partLayers = AssemblyPartsByConfigUtilities
                            .GetAllPartsWithLinkInfo(new FramingHost(elem));
                    }
                    //Если же мы имеем дело с фрагментом, поднимемся к элементу
                    else if (elem is Part)
                    {
                        // For a part, the layer list comes from its parent host, so a part is
                        // judged by the same rule as the host it belongs to.
                        partLayers = AssemblyPartsByConfigUtilities
                            .GetAllPartsWithLinkInfo(
                                new FramingHost(PartUtilities.GetPartParent(elem as Part)));
                    }

                    // Also reached when elem is neither a HostObject nor a Part, because
                    // partLayers then stays null; such elements are cached as rejected.
                    if (CollectionUtils.IsNullOrEmptyIList(partLayers))
                    {
                        _validInvalidCachedElementsDic[elem.UniqueId] = false;

                        return false;
                    }

                    // Find returns the first layer in list order that has at least one part and
                    // whose Layer.FrameLayerType is "frame" ignoring case, or whose link info's
                    // FramingLayerType is Frame.
                    var mainPartLayer = partLayers.Find(x =>
                            !CollectionUtils.IsNullOrEmptyIList(x.Parts)
                            &&
                            (
                            x.LayerWithLinkInfo.Layer?.FrameLayerType?.ToLower() == "frame"
                            || x.LayerWithLinkInfo.LayerWithLinkInfo?.FramingLayerType == FrameLayerType.Frame
                            ));
                        
                    if (mainPartLayer != null)
                    {
                        _validInvalidCachedElementsDic[elem.UniqueId] = true;

                        foreach (var p in mainPartLayer.Parts)
                        {
                            // Parts that already have a verdict keep it; the rest are marked
                            // accepted so a later pick of them is a cache hit.
                            if (!_validInvalidCachedElementsDic.ContainsKey(p.UniqueId))
                            {
                                _validInvalidCachedElementsDic[p.UniqueId] = true;
                            }
                        }
                        return true;
                    }
                }
            }
            catch
            {

            }
            // Reached for null input, for any exception, and when no frame layer with parts
            // exists; that last case is not cached and is recomputed on each call.
            return false;
        }
        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }
}
