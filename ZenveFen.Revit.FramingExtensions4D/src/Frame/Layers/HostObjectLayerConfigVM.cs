using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// The configuration of one layer of a host type: which layer (its index and function in the
    /// type), what kind of layer it frames as, and the framing, sheathing or part configuration it
    /// uses ("-1" for none).
    /// </summary>
    public class HostObjectLayerConfigVM
    {
        public HostObjectLayerConfigVM()
        {
        }

        public HostObjectLayerConfigVM(CompoundStructureLayerInfo layer)
        {
            LayerIndex = layer.LayerIndexByLayer;
            Function = layer.Layer?.Function.ToString() ?? "";
            FramingLayerType = GetDefaultLayerType(layer.Layer?.Function);
            Refresh(layer);
        }

        public int LayerIndex { get; set; } = -1;

        /// <summary>The function of the layer in its type (Structure, Substrate, Finish1...).</summary>
        public string Function { get; set; } = "";

        public double LayerThicknes { get; set; }

        /// <summary>The layer's thickness in the API's units (feet), as LayerThicknes holds it.</summary>
        public double ThickensApi => LayerThicknes;

        public bool IsExteriorFromCore { get; set; }

        public bool IsInCoreBoundary { get; set; }

        public FrameLayerType FramingLayerType { get; set; } = FrameLayerType.NONE;

        public string ConfigurationName { get; set; } = "";

        public string ConfigurationGUID { get; set; } = "-1";

        public string SheathingConfigurationName { get; set; } = "";

        public string SheathingConfigurationGUID { get; set; } = "-1";

        /// <summary>Whether the layer of a wall is framed.</summary>
        public bool CreateWall { get; set; } = true;

        /// <summary>Whether the parts of the layer are framed.</summary>
        public bool FramePart { get; set; } = true;

        public bool? AllowToSplitParts { get; set; } = true;

        public bool? HidePartsOfThisLayer { get; set; } = false;

        /// <summary>Whether the frame of this layer splits the sheathing of the layers beside it.</summary>
        public bool SplitSheathingByThisLayer { get; set; } = true;

        public LayerConfigurationLinking ConfigurationLinkWithLayer { get; set; } = LayerConfigurationLinking.Linking_NoLink;

        /// <summary>Set when the user set the configuration to none in the window now open; not kept.</summary>
        [XmlIgnore]
        public bool ConfigurationWasSetToNoneByUserInUiSession { get; set; }

        [XmlIgnore]
        public bool SheathingConfigurationWasSetToNoneByUserInUiSession { get; set; }

        /// <summary>The layer of the type that this configuration was last matched to; not kept.</summary>
        [XmlIgnore]
        public CompoundStructureLayerInfo TmpLayerInfo { get; set; }

        public bool HasSheathingConfigAssigned() =>
            !string.IsNullOrWhiteSpace(SheathingConfigurationGUID) && SheathingConfigurationGUID != "-1";

        /// <summary>Whether this configuration is that of the layer: the same index and function.</summary>
        public bool IsConfigOf(CompoundStructureLayerInfo layer) =>
            layer != null && layer.LayerIndexByLayer == LayerIndex && (layer.Layer?.Function.ToString() ?? "") == Function;

        /// <summary>The layer of the type that this configuration is of (index given: the layer of that index); null when the type has none.</summary>
        public CompoundStructureLayerInfo FindInType(HostObjAttributes hostType, int index = -1) =>
            FindInType(HostObjectProfileUtilities.GetAllLayers(hostType), null, index);

        /// <summary>The layer of the list that this configuration is of (index given: the layer of that index).</summary>
        public CompoundStructureLayerInfo FindInType(List<CompoundStructureLayerInfo> layers, Document doc, int index)
        {
            CompoundStructureLayerInfo found = index >= 0
                ? layers?.FirstOrDefault(l => l.LayerIndexByLayer == index)
                : layers?.FirstOrDefault(IsConfigOf);
            if (found != null) TmpLayerInfo = found;
            return found;
        }

        /// <summary>Takes the layer's current thickness and place in the type.</summary>
        internal void Refresh(CompoundStructureLayerInfo layer)
        {
            LayerThicknes = layer.Layer?.Width ?? 0;
            IsExteriorFromCore = layer.IsExteriorFromCore;
            IsInCoreBoundary = layer.IsInCoreBoundary;
            TmpLayerInfo = layer;
        }

        private static FrameLayerType GetDefaultLayerType(MaterialFunctionAssignment? function)
        {
            switch (function)
            {
                case MaterialFunctionAssignment.Structure: return FrameLayerType.Frame;
                case MaterialFunctionAssignment.Substrate: return FrameLayerType.Sheathing;
                case MaterialFunctionAssignment.Membrane: return FrameLayerType.IsolationAndMembrane;
                case MaterialFunctionAssignment.Insulation: return FrameLayerType.Batting;
                case MaterialFunctionAssignment.Finish1:
                case MaterialFunctionAssignment.Finish2: return FrameLayerType.Siding;
                default: return FrameLayerType.NONE;
            }
        }
    }
}
