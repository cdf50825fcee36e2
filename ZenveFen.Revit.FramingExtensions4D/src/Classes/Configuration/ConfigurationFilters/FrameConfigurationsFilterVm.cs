namespace ZenveFen.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters
{
    /// <summary>
    /// The configurations filter that the settings window edits and the framing reads, one for the
    /// session, read from the tools folder the first time it is asked for.
    /// </summary>
    public class FrameConfigurationsFilterVm
    {
        private static FrameConfigurationsFilterVm _current;

        public FrameConfigurationsFilterVm(FrameConfigurationsFilter model)
        {
            Model = model;
        }

        public FrameConfigurationsFilter Model { get; }

        public static FrameConfigurationsFilterVm Get()
        {
            return _current ?? (_current = new FrameConfigurationsFilterVm(FrameConfigurationsFilter.Load()));
        }

        /// <summary>Keeps the choices made in the window.</summary>
        public void Update()
        {
            Model.Persist();
        }
    }
}
