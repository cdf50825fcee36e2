/*
 * Maps a structural filter value to a localized caption; each key is passed with the English text
 * the lookup can fall back to.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public static class FrameHostStructuralFilterUtils
    {
        /// <summary>The caption that the nogging settings show for the filter.</summary>
        public static string GetCaption(this FrameHostStructuralFilter filter)
        {
            // Structural and NonStructutral each get their own caption; every other value,
            // including an undeclared one, is shown as Always.
            switch (filter)
            {
                case FrameHostStructuralFilter.Structural:
                    return FramingLocalizationUtils.GetString("globalCaptionStructural", "Structural");
                case FrameHostStructuralFilter.NonStructutral:
                    return FramingLocalizationUtils.GetString("globalCaptionNonStructural", "Non-Structural");
                default:
                    return FramingLocalizationUtils.GetString("globalCaptionAlways", "Always");
            }
        }
    }
}
