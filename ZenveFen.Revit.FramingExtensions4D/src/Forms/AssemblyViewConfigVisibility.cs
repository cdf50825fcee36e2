using System;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// What the assembly views window shows for the tool that opens it: the tool's name, whether
    /// the row of configuration buttons and the detail views tab show, and the call that opens the
    /// dimensioning window.
    /// </summary>
    public class AssemblyViewConfigVisibility
    {
        public string ToolName { get; set; } = "";

        public bool MultiConfigurationVisible { get; set; }

        public bool DetailsViewTabVisible { get; set; }

        public Func<bool, object, bool?> ShowDimensionigWindow { get; set; }
    }
}
