using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.GravityPoint;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    /// <summary>
    /// What a frame assembly is made of: the layers of the host whose parts go into it (the
    /// layers set to a kind that is not framed, as the host type's layer configuration says), the
    /// sheathing layers, and which members are weighed.
    /// </summary>
    public static partial class FrameAssemblyUtilities
    {
        private static readonly FrameLayerType[] NotAssigned =
        {
            FrameLayerType.INVALID, FrameLayerType.NONE, FrameLayerType.None, FrameLayerType.NA, FrameLayerType.Undefined,
        };

        /// <summary>The layer configurations of the host's type that are sheathing, in the type's layer order.</summary>
        public static List<HostObjectLayerConfigVM> GetSheathingLayers(this FramingHost frameHost)
        {
            return GetLayerConfigs(frameHost?.ParentHost?.GetHostObjectType())
                .Where(c => c.FramingLayerType.IsSheathing())
                .ToList();
        }

        /// <summary>
        /// The layers of the host whose parts go into the frame assembly (see
        /// GetLayersToAddToAssembly), those whose kind the filter allows when one is given.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetSheetingLayers(FramingHost frameHost, Func<FrameLayerType, bool> filter = null)
        {
            var configs = GetPartLayerConfigs(GetLayerConfigs(frameHost?.ParentHost?.GetHostObjectType()))
                .Where(c => filter == null || filter(c.FramingLayerType))
                .ToList();
            var layers = HostObjectProfileUtilities.GetAllLayers(frameHost.ParentHost);
            return layers.Where(l => configs.Any(c => c.IsConfigOf(l))).ToList();
        }

        /// <summary>
        /// The layers of the host whose parts go into its frame assembly: those set to a kind of
        /// layer that is not framed (sheathing, paneling, siding, nailers...).
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetLayersToAddToAssembly(FramingHost frameHost)
        {
            return GetSheetingLayers(frameHost);
        }

        /// <summary>
        /// As for a host: the layers of the type whose parts go into the assembly, by the layer
        /// configuration given (the type's own when none is); their configurations come back too.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetLayersToAddToAssembly(HostObjectAttrbutesAndLayerInfo layerConfiguration,
            HostObjAttributes hostType, out List<HostObjectLayerConfigVM> sheetingLayersVM)
        {
            var configs = layerConfiguration?.LayerInfo ?? GetLayerConfigs(hostType);
            sheetingLayersVM = GetPartLayerConfigs(configs).ToList();
            var partConfigs = sheetingLayersVM;
            return HostObjectProfileUtilities.GetAllLayers(hostType).Where(l => partConfigs.Any(c => c.IsConfigOf(l))).ToList();
        }

        /// <summary>An element is weighed when it has a volume and is not the gravity point's mark.</summary>
        public static bool IsElementMassCalculationAllowed(Element element)
        {
            return element != null && !GravityPointManager.IsElementPelreLiaGravityPoint(element) && VolumeUtils.IsNonZeroVolume(element);
        }

        private static List<HostObjectLayerConfigVM> GetLayerConfigs(HostObjAttributes hostType)
        {
            if (hostType == null)
            {
                return new List<HostObjectLayerConfigVM>();
            }
            var info = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(hostType);
            return (info?.LayerInfo ?? new List<HostObjectLayerConfigVM>()).OrderBy(c => c.LayerIndex).ToList();
        }

        private static IEnumerable<HostObjectLayerConfigVM> GetPartLayerConfigs(IEnumerable<HostObjectLayerConfigVM> configs)
        {
            return configs.Where(c => c != null && !NotAssigned.Contains(c.FramingLayerType) && !c.FramingLayerType.IsFraming());
        }
    }
}
