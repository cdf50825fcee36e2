/*
 * Defines an opening-frame config entry that is built empty or from a tag.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class CommWindowWidthTab: DefaultOpeningFrameInfoBase
    {
        public CommWindowWidthTab(){}
        /// <summary>
        /// Visibility defaults to true when omitted.
        /// </summary>
        public CommWindowWidthTab(string tag, bool isVisible = true)
        {
            TAG = tag;
            IsVisible = isVisible;
        }
    }
}
