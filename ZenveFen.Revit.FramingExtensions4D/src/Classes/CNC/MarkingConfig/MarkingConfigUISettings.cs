/*
 * Holds switches that choose which tabs and tree nodes a marking configuration UI includes, plus
 * the visibility settings for each tab, keyed by category.
 */
using System.Collections.Generic;
using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class MarkingConfigUISettings
    {
        public bool AddCommonSettingsTab { get; set; } = true;
        public bool AddDetailsNode { get; set; } = true;
        public bool AddFiltersNode { get; set; } = true;
        public bool AddPlatesMarkingNode { get; set; } = true;
        public bool AddStudsMarkingNode { get; set; } = true;
        public bool AddCltPanelsMarkingNode { get; set; } = true;
        /// <summary>
        /// Unlike most node flags here, this one defaults to false, so frame naming is left out
        /// unless a caller enables it.
        /// </summary>
        public bool AddFrameNamingNode { get; set; }
        public bool AddModuleMarkingNode { get; set; } = true;
        /// <summary>
        /// The three tab flags from here on default to false and must be set explicitly.
        /// </summary>
        public bool AddMaterialTab { get; set; }
        public bool AddMemberTypeNameTab { get; set; }
        public bool AddMemberTypeIdNameTab { get; set; }

        /// <summary>
        /// Public field rather than property, and it starts empty, so a category has no tab
        /// settings until an entry is added.
        /// </summary>
        public Dictionary<MarkingUiCategory, MarkingTabUISettings> TabsUiSettings = new Dictionary<MarkingUiCategory, MarkingTabUISettings>();
    }
}
