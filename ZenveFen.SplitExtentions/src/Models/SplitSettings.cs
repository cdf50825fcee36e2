using ZenveFen.SplitExtentions.Enums;

namespace ZenveFen.SplitExtentions.Models
{
    /// <summary>
    /// How elements are split into pieces: whether splitting is on, how the split points are spaced,
    /// the split distance and the offset of the first split from the element's start.
    /// </summary>
    public class SplitSettings
    {
        public bool IsSplitTabEnabled { get; set; }

        /// <summary>The spacing chosen; none chosen, nothing is split.</summary>
        public SplitSpacingType? SplitSpacingTypeOption { get; set; }

        /// <summary>The length of the pieces (the longest a piece may be, for equal spacing).</summary>
        public double SplitDistance { get; set; }

        /// <summary>Where the split points start from: this far from the element's start.</summary>
        public double StartOffset { get; set; }

        /// <summary>Whether parts are split by the smart walls logic once the frame has split them.</summary>
        public bool SplitBySmartWallsLogicAfterFrameFinishedSplitting { get; set; }
    }
}
