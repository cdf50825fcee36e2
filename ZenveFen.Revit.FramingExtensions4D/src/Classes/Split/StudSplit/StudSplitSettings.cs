using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    /// <summary>
    /// Where studs are split: from the bottom or the top (the array direction), the first split
    /// at the offset (from the selected element, when one is picked), then the number of further
    /// splits at the spacing; a last piece shorter than the minimal distance isn't split off; with
    /// split by slope, the cut follows the stud's slope.
    /// </summary>
    public class StudSplitSettings
    {
        public ArrayFromTopBottom ArrayDirection { get; set; } = ArrayFromTopBottom.FromBottom;

        public double Offset { get; set; }

        public double OffsetFromSelectedElement { get; set; }

        public double Spacing { get; set; }

        public int Number { get; set; }

        public double MinimalDistanceOfLastSplit { get; set; }

        public bool SplitBySlope { get; set; }
    }
}
