using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    public static partial class FrameAssemblyUtilities
    {
        /// <summary>
        /// The elements of the host's frames as a frame assembly holds them: the frame members with
        /// what AssemblyMembersManager.GetSubComponents adds to them, each once.
        /// </summary>
        public static List<Element> GetAllFrameElementsAsInFramingAssembly(FramingHost frameHost, bool include_obstructingLayers = true,
            bool include_attachedFramedMembers = true)
        {
            var frameMembers = WallAndFrames.Get(frameHost).GetAllFrameBeams(frameHost.Document);
            var elements = AssemblyMembersManager.GetSubComponents(frameMembers, new List<FramingHost> { frameHost },
                SubComponentsUtils.GetSuperComponents(frameMembers), include_obstructingLayers, include_attachedFramedMembers);
            elements.AddRange(frameMembers);
            return elements.GroupBy(e => e.Id).Select(g => g.First()).ToList();
        }

        /// <summary>
        /// The elements less those that stay out of assemblies: the members built in place and,
        /// with alsoLinkedToConnectedWall, the members linked to a connected wall.
        /// </summary>
        public static List<Element> FilterOutElementsFromAssembly(List<Element> elements, bool alsoLinkedToConnectedWall = true)
        {
            return elements.Where(e =>
                    !e.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE)
                    && !(alsoLinkedToConnectedWall && e.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2)))
                .ToList();
        }

        /// <summary>
        /// Whether the view of the item is made for the kind of view: the item asks for it and,
        /// with onlyIfLayerFramesExist, the frames include frames of the item's layer (an item of
        /// no layer needs none).
        /// </summary>
        public static bool IsCreateView(AssemblyViewConfigItem item, Dictionary<FrameLayerType, List<TotalFrame>> frames,
            WorkshopViewType viewType, bool onlyIfLayerFramesExist = true)
        {
            if (item == null || !item.IsCreateViewOrCreateFreeView(viewType))
            {
                return false;
            }
            if (!onlyIfLayerFramesExist || item.LayerType == FrameLayerType.NONE || item.LayerType == FrameLayerType.INVALID)
            {
                return true;
            }
            return frames != null && frames.TryGetValue(item.LayerType, out var layerFrames) && layerFrames != null && layerFrames.Count > 0;
        }
    }
}
