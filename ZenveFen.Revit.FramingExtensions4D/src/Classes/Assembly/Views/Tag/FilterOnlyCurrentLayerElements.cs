/*
 * Decides whether an element belongs to a frame on the framing layer that a given view shows. The
 * constructor reads the view's layer type, finds the host type's layers of that type, and collects
 * the host's frames whose layer matches one of them. Passes then checks an element against those
 * frames. The frame list is built once, so each instance is bound to one view and one host.
 */
using Autodesk.Revit.DB;

using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using System.Linq;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Tag
{
    public class FilterOnlyCurrentLayerElements
    {
        private readonly WallAndFrames _hostWithFrames;

        public FilterOnlyCurrentLayerElements(WallAndFrames hostWithFrames, View v,
            AssemblyViewConfigItem config)
        {
            _hostWithFrames = hostWithFrames;
            // Init reads _hostWithFrames, so that field must be assigned before this call.
            Init(v, config);
        }

        /// <summary>
        /// Frames are appended layer by layer, so a frame that matches several layers appears more
        /// than once.
        /// </summary>
        readonly List<TotalFrame> _allowedFrames = new List<TotalFrame>();

        private void Init(View v, AssemblyViewConfigItem config)
        {
            FrameLayerType desiredFrameLayerType = AssemblyViewConfigItem.GetLayerType(v);

            HostObjAttributes hostObjAttributes = HostObjectUtilities.GetHostObjectType(_hostWithFrames.FrameHost.ParentHost);
            HostObjectAttrbutesAndLayerInfo newHostInfo =
                HostObjectAttrbutesAndLayerInfo
                    .GetHostObjectLinkInfoUpdatedLightweightVersion(hostObjAttributes);


            // Every host layer with the requested framing type is kept. If none match,
            // _allowedFrames stays empty and Passes returns false for every element.
            List<HostObjectLayerConfigVM> hostLayersByFrameLayerType =
                newHostInfo.LayerInfo.FindAll(x => x.FramingLayerType == desiredFrameLayerType);

            List<CompoundStructureLayerInfo> simpleLayerInfos =
                hostLayersByFrameLayerType.Select(x =>
                        x.FindInType(hostObjAttributes,-1))
                    .ToList();

            foreach (var l in simpleLayerInfos)
            {
                var allowedFrames = _hostWithFrames.Frames.FindAll(x =>
                    LayerComparer.IsEqual(_hostWithFrames.FrameHost.Document, x.LayerInfo, l));
                _allowedFrames.AddRange(allowedFrames);
            }
        }

        /// <summary>
        /// Returns true when any allowed frame contains the element. If the search throws, the
        /// element is treated as passing, so an error includes elements rather than excluding them.
        /// </summary>
        public bool Passes(Element element)
        {
            try
            {
                return _allowedFrames.Any(x => SearchInFrameUtils.IsFrameContainingElement(x, element));
            }
            catch
            {
            }

            return true;
        }
    }
}
