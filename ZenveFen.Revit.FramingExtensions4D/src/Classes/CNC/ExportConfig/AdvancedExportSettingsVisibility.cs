/*
 * A plain holder of on/off flags with public setters, one per settings tab or control; it has no
 * logic, so a caller can change any flag after creating the object.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Flags for which settings tabs and controls are shown. All of them are shown by default
    /// except the combine-layers option.
    /// </summary>
    public class AdvancedExportSettingsVisibility
    {

        /// <summary>
        /// Tab-level flags, one per settings tab, and each starts true from its initializer.
        /// </summary>
        public Boolean ElementIdNameConfigTabVisible { get; set; } = true;
        public Boolean MainFrameTabVisible { get; set; } = true;
        public Boolean MembraneNailingConfigTabVisible { get; set; } = true;
        public Boolean InteriorSheatingNailingTabVisible { get; set; } = true;
        public Boolean ExteriorSheatingNailingTabVisible { get; set; } = true;

        /// <summary>
        /// Flags for the trimming, marking and nailing tabs and for the control-code and
        /// command-code parts inside some of them; each part has its own flag, so it can be hidden
        /// while its tab stays shown.
        /// </summary>
        public Boolean SheetingTrimmingConfigTabVisible { get; set; } = true;
        public Boolean SheetingTrimmingConfigTabControlCodeVisible { get; set; } = true;
        public Boolean SheetingTrimmingConfigTabCommandCodeVisible { get; set; } = true;
        public Boolean SheetingTrimmingConfigTabOverlapingRoundHolesCommandCodeVisible { get; set; } = true;
        public Boolean NailersMarkingConfigTabProviderVisible { get; set; } = true;
        public Boolean SidingTrimmingConfigTabVisible { get; set; } = true;
        public Boolean SidingTrimmingConfigTabControlCodeVisible { get; set; } = true;
        public Boolean SidingTrimmingConfigTabCommandCodeVisible { get; set; } = true;
        public Boolean SidingNailingConfigTabVisible { get; set; } = true;

        /// <summary>
        /// Flags for single options on the sheeting trimming tab, kept apart from the tab's own
        /// flag.
        /// </summary>
        public Boolean SheetingTrimmingConfigTabBlockedAreaVisible { get; set; } = true;
        public Boolean SheetingTrimmingTreatRoundEdgeHolesAsInnerVisible { get; set; } = true;
        public Boolean SheetingTrimmingTreatOverlapingRoundHolesAsInnerVisible { get; set; } = true;
        public Boolean SheetingTrimmingOverlapingRoundHolesCommandTypeVisible { get; set; } = true;
        public Boolean SheetingTrimmingRoundHolesCommandTypeVisible { get; set; } = true;
        /// <summary>
        /// Has no initializer, so it is false and hidden unless a caller turns it on.
        /// </summary>
        public Boolean SheetingTrimmingCombineLayersVisible { get; set; } 

        /// <summary>
        /// Empty body; the property initializers run on every construction, so each new instance
        /// starts with the defaults.
        /// </summary>
        public AdvancedExportSettingsVisibility()
        {
        }


    }
}
