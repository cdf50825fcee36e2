using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The settings of free vertical noggings: laid along the vertical lines of a frame (this
    /// frame's or the main frame's), which lines are taken, and whether sills and headers split
    /// them where they end.
    /// </summary>
    public class VerticalFreeNogingInfo : NoggingInfo
    {
        public VerticalFreeNogingInfo()
        {
        }

        public VerticalFreeNogingInfo(NoggingInfo other) : base(other)
        {
            if (other is VerticalFreeNogingInfo free)
            {
                AddByFrame = free.AddByFrame;
                SillHeaderSplitsNoggingsOnEndPoints = free.SillHeaderSplitsNoggingsOnEndPoints;
                Settings = free.Settings;
            }
        }

        /// <summary>The frame whose vertical lines the noggings follow.</summary>
        public FrameSource AddByFrame { get; set; } = FrameSource.MainFrame;

        public bool? SillHeaderSplitsNoggingsOnEndPoints { get; set; } = false;

        /// <summary>Which vertical lines of the frame are taken.</summary>
        public FetchVerticalLinesAndBeamsSettings Settings { get; set; } = new FetchVerticalLinesAndBeamsSettings();
    }
}
