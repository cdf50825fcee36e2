namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    /// <summary>
    /// How a plate is split or shortened at a frame's join: at which stud from the frame's end
    /// (one-based; 0 for none), by how much it is lengthened there, whether by the connected
    /// layer's width too, and whether its end is cut by the join's angle.
    /// </summary>
    public class FrameJoinSplitData
    {
        public SplitMode SplitType { get; set; } = SplitMode.Split;

        public LengthenShortenByConnectedLayerWidth LengthenShortenByConnectedLayer { get; set; } = LengthenShortenByConnectedLayerWidth.Off;

        public int SplitAtStudPossition { get; set; }

        public double LengthenDistance { get; set; }

        public bool CutEndByConnectionAngle { get; set; }

        /// <summary>The plate is split at a stud that is given.</summary>
        public bool HasSplitAndValidStudNumber()
        {
            return SplitType == SplitMode.Split && SplitAtStudPossition > 0;
        }

        /// <summary>The plate is shortened to a stud that is given.</summary>
        public bool HasShortenAndValidStudNumber()
        {
            return SplitType == SplitMode.Shorten && SplitAtStudPossition > 0;
        }
    }
}
