using ZenveFen.SplitExtentions.Models;

namespace ZenveFen.SplitExtentions.View
{
    /// <summary>
    /// The split settings of a part or sheathing configuration, as its split tab edits them.
    /// </summary>
    public class SplitSettingViewModel
    {
        public SplitSettings SplitS { get; set; }

        /// <summary>
        /// The settings that splitting reads; the same as SplitS.
        /// </summary>
        public SplitSettings Settings => SplitS;
    }
}
