using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// For the inner and the outer sheathing, by layer: the additional offsets of the sheets at openings.
    /// </summary>
    public class SheathingAdditionalOpeningOffsetSet
    {
        public SheathingLayers<SheathingOpeningOffset> InnerSheathing { get; set; } = new SheathingLayers<SheathingOpeningOffset>();

        public SheathingLayers<SheathingOpeningOffset> OuterSheathing { get; set; } = new SheathingLayers<SheathingOpeningOffset>();

        public void InitDisplayAttributes()
        {
            InnerSheathing.InitDisplayAttributes("globalCaptionInnerSheating", "I");
            OuterSheathing.InitDisplayAttributes("globalCaptionOuterSheating", "O");
        }
    }
}
