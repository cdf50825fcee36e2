using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public static class BridgingCutTypeutils
    {
        /// <summary>
        /// The caption of the cut type as its localization key gives it; the same for every kind
        /// of element that offers the choice.
        /// </summary>
        public static string GetCutTypeCaption(this BridgingCutType cutType, BridgingCutTypeSubTypes subType)
        {
            return new LocalizedEnum(typeof(BridgingCutType)).GetMultilanguageString(cutType);
        }
    }
}
