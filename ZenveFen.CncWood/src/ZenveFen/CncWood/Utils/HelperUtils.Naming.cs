/*
 * Builds the name of an exported member from the naming setting chosen for its kind of layer. The
 * layer's designation is mapped to a naming layer type, and that type's name kind is looked up in
 * the settings. The name is then composed from the element's CNC data, its material, its sort mark
 * or its mark.
 */
using System.Text;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

namespace ZenveFen.CncWood.Utils
{
    public static partial class HelperUtils
    {
        /// <summary>
        /// The name of a member in the export: as the naming settings of its kind of layer ask
        /// (the CNC part name and number, the material, the sort mark or the mark of its element),
        /// else the CNC part name or id of its element; its own name when it has no element.
        /// </summary>
        public static string ComposeName(ExportConfiguration exportConfig, ElementIdNameConfig nameSettings, MemberM member)
        {
            // The parsed beam's element takes precedence over PartE, and either may be null.
            Element e = member.MemberGeometryParser?.ParsedBeam?.E ?? member.PartE;
            if (e == null)
            {
                return member.Name;
            }
            // A null parent layer, or a designation not listed below, leaves the layer type
            // Invalid, so only a settings item made for Invalid would match it.
            HostNamingLayerType layerType = HostNamingLayerType.Invalid;
            switch (member.ParentLayer?.DefineLayerType(false))
            {
                case LayerDesignationType.MainFrame: layerType = HostNamingLayerType.MainFrame; break;
                case LayerDesignationType.SecondaryFrame: layerType = HostNamingLayerType.LocalFrame; break;
                case LayerDesignationType.VerticalNailer: layerType = HostNamingLayerType.VerticalNailer; break;
                case LayerDesignationType.HorizontalNailer: layerType = HostNamingLayerType.HorizontalNailer; break;
                case LayerDesignationType.Sheathing:
                case LayerDesignationType.Panel: layerType = HostNamingLayerType.Panel; break;
                case LayerDesignationType.VerticalSiding:
                case LayerDesignationType.HorizontalSiding: layerType = HostNamingLayerType.Siding; break;
                case LayerDesignationType.Membrane: layerType = HostNamingLayerType.Membrane; break;
            }
            // Find returns the first matching item, so later duplicates for the same layer type
            // are ignored. Missing settings, or no matching item, give None, which falls to the
            // default branch.
            ElementIdNameType nameType = nameSettings?.ConfigItems?.Find(x => x.HostLayerType == layerType)?.NameType ?? ElementIdNameType.None;
            switch (nameType)
            {
                case ElementIdNameType.CNCMark:
                    var sb = new StringBuilder();
                    // If both flags are off, the result is an empty string. For example, part name
                    // A, suffix '-' and number 7 give 'A-7', while the number flag alone gives
                    // '-7'.
                    if (exportConfig.IncludeCNCPartName)
                    {
                        sb.Append(CNCElementCollection.GetCNCPartNameOrId(e));
                    }
                    if (exportConfig.IncludeCNCPartNumber)
                    {
                        sb.Append(exportConfig.MarkingSufix);
                        sb.Append(CNCElementCollection.GetCNCPartNumberOrId(e));
                    }
                    return sb.ToString();
                case ElementIdNameType.MaterialName:
                    // If no material element comes back for the structural material id, the
                    // element's own name is used instead.
                    Element material = CollectorUtils.GetElement(e.Document, e.GetParameterValueAsElementId(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM));
                    return material?.Name ?? e.Name;
                case ElementIdNameType.FMSortMark:
                    return CNCElementCollection.GetFM_SortMark(e);
                case ElementIdNameType.Mark:
                    return CNCElementCollection.GetMarkOrId(e);
                default:
                    return CNCElementCollection.GetCNCPartNameOrId(e);
            }
        }
    }
}
