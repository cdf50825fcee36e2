/*
 * Selects which layers of a frame are exported; each member pairs a localization key with an
 * English caption that a UI can show.
 */
using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace ZenveFen.CncWood
{
    public enum ExporteLayersType
    {
        /// <summary>
        /// The widest choice; MainFrameAndExternalAndInternalLayersWithoutSiding is captioned as
        /// this same set without siding.
        /// </summary>
        [Localized("globalCaptionAllLayers", "All Layers")]
        All,
        [Localized("globalCaptionMainFrame", "Main Frame")]
        MainFrame,
        [Localized("globalCaptionMainFrameAndExternalLayers", "Main Frame and external layers")]
        MainFrameAndExternalLayers,
        [Localized("globalCaptionMainFrameAndExternalLayersWithoutSiding", "Main Frame and external layers w/o siding")]
        MainFrameAndExternalLayersWithoutSiding,
        [Localized("globalCaptionMainFrameAndInternalLayers", "Main Frame and internal layers")]
        MainFrameAndInternalLayers,
        [Localized("globalCaptionMainFrameAndInternalLayersWithoutSiding", "Main Frame and internal layers w/o siding")]
        MainFrameAndInternalLayersWithoutSiding,
        [Localized("globalCaptionMainFrameAndExternalAndInternalLayersWithoutSiding", "All Layers w/o siding")]
        MainFrameAndExternalAndInternalLayersWithoutSiding,
        /// <summary>
        /// The last three choices name panel kinds instead of combinations of main frame layers.
        /// </summary>
        [Localized("globalCaptionCLTPanel", "CLT Panel")]
        CLTPanel,
        [Localized("globalCaptionSheetingPanels", "Sheeting Panels")]
        SheetingPanels,
        [Localized("globalCaptionPanelingPanels", "Paneling Panels")]
        PanelingPanels
    }
}
