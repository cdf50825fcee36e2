/*
 * Holds the tree node ids for the opening framing sections and turns an id into its localized tab
 * caption.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public static class OpeningVmConstants
    {
        public const string OpeningTreeNodeId = "OpeningFraming";
        public const string WindowTreeNodeId = "WindowFraming";
        public const string DoorTreeNodeId = "DoorFraming";
        public const string WindowWindowJoinTreeNodeId = "WindowWindowJoin";
        public const string DoorWindowJoinTreeNodeId = "DoorWindowJoin";

        /// <summary>
        /// Each comparison is exact and case-sensitive. An id that matches none of the five
        /// constants, including null, is returned unchanged as the caption.
        /// </summary>
        public static string GetOpeningTabCaption(string treeNodeId)
        {
            if (treeNodeId == OpeningTreeNodeId)
            {
                return Ac.Mui.Localization.GetString(globalConstants.globalCaptionOpeningFraming);
            }
            if (treeNodeId == WindowTreeNodeId)
            {
                return Ac.Mui.Localization.GetString(globalConstants.globalCaptionWindowFraming);
            }
            if (treeNodeId == DoorTreeNodeId)
            {
                return Ac.Mui.Localization.GetString(globalConstants.globalCaptionDoorFraming);
            }
            if (treeNodeId == WindowWindowJoinTreeNodeId)
            {
                return Ac.Mui.Localization.GetString(globalConstants.globalCaptionWindowWindowJoinFraming);
            }
            if (treeNodeId == DoorWindowJoinTreeNodeId)
            {
                return Ac.Mui.Localization.GetString(globalConstants.globalCaptionDoorWindowJoinFraming);
            }
            // Falling through shows an unknown id as its raw text, so the tab still gets a
            // caption.
            return treeNodeId;
        }
    }
}
