namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Settings of an instance that override those of its frame's configuration; none are set
    /// yet by the tools.
    /// </summary>
    public class OverrideFrameSettingsData
    {
    }
}
