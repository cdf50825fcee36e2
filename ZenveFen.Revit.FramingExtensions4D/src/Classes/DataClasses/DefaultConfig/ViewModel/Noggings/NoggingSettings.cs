namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// One row of noggings of a frame's settings: where they go, and the members each nogging is
    /// built of.
    /// </summary>
    public class NoggingSettings
    {
        public NoggingSettings()
        {
        }

        public NoggingSettings(NoggingInfo settings)
        {
            Settings = settings;
        }

        public NoggingInfo Settings { get; set; }

        public NoggingBlock Block { get; set; } = new NoggingBlock();
    }
}
