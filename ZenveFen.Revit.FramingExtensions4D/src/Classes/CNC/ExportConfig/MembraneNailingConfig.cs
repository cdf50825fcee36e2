using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How membranes are nailed for CNC export.
    /// </summary>
    public class MembraneNailingConfig : UiGroupCaption
    {
        public static MembraneNailingConfig InitNew()
        {
            return new MembraneNailingConfig();
        }
    }
}
