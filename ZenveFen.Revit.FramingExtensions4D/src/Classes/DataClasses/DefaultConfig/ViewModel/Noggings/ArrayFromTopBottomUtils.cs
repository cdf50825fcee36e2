namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The end of the frame that an array of noggings starts from.
    /// </summary>
    public static class ArrayFromTopBottomUtils
    {
        /// <summary>From the bottom, or from the higher element of a pair taken from the bottom.</summary>
        public static bool IsFromBottom(this ArrayFromTopBottom direction)
        {
            return direction == ArrayFromTopBottom.FromBottom || direction == ArrayFromTopBottom.FromHigherElementInPairFromBottom;
        }

        /// <summary>From the top, or from the higher element of a pair taken from the top.</summary>
        public static bool IsFromTop(this ArrayFromTopBottom direction)
        {
            return direction == ArrayFromTopBottom.FromTop || direction == ArrayFromTopBottom.FromHigherElementInPairFromTop;
        }

        /// <summary>From the bottom, or from the middle of the frame (measured upwards).</summary>
        public static bool IsFromBottomWithCenter(this ArrayFromTopBottom direction)
        {
            return direction.IsFromBottom() || direction == ArrayFromTopBottom.FromMiddle;
        }
    }
}
