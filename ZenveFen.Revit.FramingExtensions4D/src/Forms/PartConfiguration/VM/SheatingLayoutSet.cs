using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// For the inner and the outer sheathing, by layer: the layout of the sheets.
    /// </summary>
    public class SheatingLayoutSet
    {
        public SheathingLayers<SheathingLayout> InnerSheathing { get; set; } = new SheathingLayers<SheathingLayout>();

        public SheathingLayers<SheathingLayout> OuterSheathing { get; set; } = new SheathingLayers<SheathingLayout>();

        public void InitDisplayAttributes()
        {
            InnerSheathing.InitDisplayAttributes("globalCaptionInnerSheating", "I");
            OuterSheathing.InitDisplayAttributes("globalCaptionOuterSheating", "O");
        }
    }
}
