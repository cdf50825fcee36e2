using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// For the inner and the outer sheathing, by layer: the marks of the sheets.
    /// </summary>
    public class SheatingMarkSet
    {
        public SheathingLayers<SheathingMarks> InnerSheathing { get; set; } = new SheathingLayers<SheathingMarks>();

        public SheathingLayers<SheathingMarks> OuterSheathing { get; set; } = new SheathingLayers<SheathingMarks>();

        public void InitDisplayAttributes()
        {
            InnerSheathing.InitDisplayAttributes("globalCaptionInnerSheating", "I");
            OuterSheathing.InitDisplayAttributes("globalCaptionOuterSheating", "O");
        }
    }
}
