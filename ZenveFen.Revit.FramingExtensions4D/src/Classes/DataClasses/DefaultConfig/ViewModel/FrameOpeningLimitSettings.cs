namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The smallest openings that are framed, by kind of opening, and whether openings that lie
    /// only partly in the frame are analysed.
    /// </summary>
    public class FrameOpeningLimitSettings
    {
        public double MinimumWindowSize { get; set; }

        public double MinimumDoorSize { get; set; }

        public double MinimumGenericOpeningSize { get; set; }

        public double MinimumSystemOpeningSize { get; set; }

        public bool EnablePartialOpeningAnalysis { get; set; }
    }
}
