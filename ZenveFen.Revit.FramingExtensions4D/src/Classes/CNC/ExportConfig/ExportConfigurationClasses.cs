/*
 * Extension methods that turn the CNC export enums for siding trimming, sheathing trimming,
 * membrane nailing offsets and host naming layers into display text. Each GetCaption method looks
 * up a localized string by resource key through FramingLocalizationUtils.GetString and passes an
 * English default alongside the key. Each GetPossition method returns a short position label as a
 * string. Values a switch does not list fall through to a fixed literal instead: "--No
 * Translation--" for captions and "-" for positions. The methods hold no state and depend only on
 * their argument.
 */
using ZenveFen.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Caption and position lookups for SidingTrimmingType.
    /// </summary>
    public static class SidingTrimmingTypeUtils
    {
        /// <summary>
        /// Every listed case pairs a resource key built from the enum member name with an English
        /// default for GetString, so adding an enum member means adding a case here too.
        /// </summary>
        public static string GetCaption(this SidingTrimmingType offsetType)
        {
            switch (offsetType)
            {
                case SidingTrimmingType.OpeningTopEdge_Nr1:
                    return FramingLocalizationUtils.GetString("globalCaptionCncOpeningTopEdge_Nr1", "Opening Top Edge");
                case SidingTrimmingType.OpeningSideEdges_Nr2:
                    return FramingLocalizationUtils.GetString("globalCaptionCncOpeningSideEdges_Nr2", "Opening Side Edges");
                case SidingTrimmingType.OpeningBottomEdge_Nr3:
                    return FramingLocalizationUtils.GetString("globalCaptionCncOpeningBottomEdge_Nr3", "Opening Bottom Edge");
                case SidingTrimmingType.VerticalPanelTopEnd_Nr4:
                    return FramingLocalizationUtils.GetString("globalCaptionCncVerticalPanelTopEnd_Nr4", "Vertical Panel Top End");
                case SidingTrimmingType.VerticalPanelBottomEnd_Nr5:
                    return FramingLocalizationUtils.GetString("globalCaptionCncVerticalPanelBottomEnd_Nr5", "Vertical Panel Bottom End");
                case SidingTrimmingType.HorizontalPanelEnds:
                    return FramingLocalizationUtils.GetString("globalCaptionCncHorizontalPanelEnds", "Horizontal Panel Ends");
                // Values not listed above land here and get this literal rather than a localized
                // caption.
                default:
                    return "--No Translation--";
            }
        }

        /// <summary>
        /// The position label is the digit from the member's _NrN suffix, so OpeningSideEdges_Nr2
        /// gives "2". The label is a string rather than a number so that unnumbered members can get
        /// "-".
        /// </summary>
        public static string GetPossition(this SidingTrimmingType offsetType)
        {
            switch (offsetType)
            {
                case SidingTrimmingType.OpeningTopEdge_Nr1:
                    return "1";
                case SidingTrimmingType.OpeningSideEdges_Nr2:
                    return "2";
                case SidingTrimmingType.OpeningBottomEdge_Nr3:
                    return "3";
                case SidingTrimmingType.VerticalPanelTopEnd_Nr4:
                    return "4";
                case SidingTrimmingType.VerticalPanelBottomEnd_Nr5:
                    return "5";
                // HorizontalPanelEnds has no _Nr suffix and is not listed above, so it reaches
                // this branch and gets "-", even though GetCaption gives it a caption.
                default:
                    return "-";
            }
        }
    
    }
    /// <summary>
    /// Caption and position lookups for SheetingTrimmingType, with one case per listed member in
    /// both methods.
    /// </summary>
    public static class SheetingTrimmingTypeUtils
    {
        public static string GetCaption(this SheetingTrimmingType offsetType)
        {
            switch (offsetType)
            {
                // The key suffixes follow the member names, but the English defaults use the
                // spelling "Sheathing".
                case SheetingTrimmingType.OpeningEdges_Nr1:
                    return FramingLocalizationUtils.GetString("globalCaptionCncOpeningEdges_Nr1", "Sheathing Interior Opening Edges");
                case SheetingTrimmingType.SheetingEnds_Nr2:
                    return FramingLocalizationUtils.GetString("globalCaptionCncSheetingEnds_Nr2", "Sheathing End Edges");
                case SheetingTrimmingType.SheetingSides_Nr3:
                    return FramingLocalizationUtils.GetString("globalCaptionCncSheetingSides_Nr3", "Sheathing Side Edges");
                case SheetingTrimmingType.SheetingHoles_Nr4:
                    return FramingLocalizationUtils.GetString("globalCaptionCncSheetingHoles_Nr4", "Holes");
                // SheetingHoles_Nr5 gets the side-opening-edges caption and key, not the "Holes"
                // caption used for SheetingHoles_Nr4.
                case SheetingTrimmingType.SheetingHoles_Nr5:
                    return FramingLocalizationUtils.GetString("globalCaptionCncSheetingHoles_Nr5", "Sheathing Side Opening Edges");
                case SheetingTrimmingType.InternalSheatingEdges_Nr6:
                    return FramingLocalizationUtils.GetString("globalCaptionCncInternalSheatingEdges_Nr6", "Internal Sheathing Edges");
                default:
                    return "--No Translation--";
            }
        }

        /// <summary>
        /// Each of the six listed members gets the digit from its suffix, from "1" up to "6". Any
        /// other value gets "-".
        /// </summary>
        public static string GetPossition(this SheetingTrimmingType offsetType)
        {
            switch (offsetType)
            {
                case SheetingTrimmingType.OpeningEdges_Nr1:
                    return "1";
                case SheetingTrimmingType.SheetingEnds_Nr2:
                    return "2";
                case SheetingTrimmingType.SheetingSides_Nr3:
                    return "3";
                case SheetingTrimmingType.SheetingHoles_Nr4:
                    return "4";
                case SheetingTrimmingType.SheetingHoles_Nr5:
                    return "5";
                case SheetingTrimmingType.InternalSheatingEdges_Nr6:
                    return "6";
                default:
                    return "-";
            }
        }
    }
    /// <summary>
    /// MembraneNailingOffsetType has only a position lookup here and no caption method.
    /// </summary>
    public static class MembraneNailingOffsetTypeUtils
    {
        /// <summary>
        /// FromTopEdge_Nr1 maps to "1" and VerticalEdge_Nr2 maps to "2". Any other value maps to
        /// "-".
        /// </summary>
        public static string GetPossition(this MembraneNailingOffsetType offsetType)
        {
            switch (offsetType)
            {
                case MembraneNailingOffsetType.FromTopEdge_Nr1:
                    return "1";
                case MembraneNailingOffsetType.VerticalEdge_Nr2:
                    return "2";
                default:
                    return "-";
            }
        }
    }

    /// <summary>
    /// Caption lookup for HostNamingLayerType. The class has no position method because the layer
    /// types carry no _Nr numbering.
    /// </summary>
    public static class HostLayerTypeUtils
    {
        /// <summary>
        /// The switch lists eleven layer types, each with its own "globalCaptionCncLayerType" key
        /// plus the member name. For Sheeting, the English default is "Sheathing".
        /// </summary>
        public static string GetCaption(this HostNamingLayerType offsetType)
        {
            switch (offsetType)
            {
                case HostNamingLayerType.MainFrame:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeMainFrame", "Main Frame");
                case HostNamingLayerType.SecondaryFrame:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeSecondaryFrame", "Secondary Frame");
                case HostNamingLayerType.VerticalNailer:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeVerticalNailer", "Vertical Nailer");
                case HostNamingLayerType.HorizontalNailer:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeHorizontalNailer", "Horizontal Nailer");
                case HostNamingLayerType.Siding:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeSiding", "Siding");
                case HostNamingLayerType.VerticalSiding:
                  return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeVerticalSiding", "Vertical Siding");
                case HostNamingLayerType.HorizontalSiding:
                  return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeHorizontalSiding", "Horizontal Siding");
                case HostNamingLayerType.Sheeting:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeSheeting", "Sheathing");
                case HostNamingLayerType.Membrane:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeMembrane", "Membrane");
                case HostNamingLayerType.NailersMarking:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeNailersMarking", "Nailer Marking Layer");
                case HostNamingLayerType.Panel:
                    return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypePanel", "Panel");
                // This literal matches the other GetCaption methods, so an unlisted layer type
                // shows the same text as an unlisted trimming type.
                default:
                    return "--No Translation--";
            }
        }

    }
}
