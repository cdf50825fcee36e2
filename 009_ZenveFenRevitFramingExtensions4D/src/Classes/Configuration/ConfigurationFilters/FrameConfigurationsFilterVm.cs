namespace ZenveFen.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters
{
    public class FrameConfigurationsFilterVm
    {
    }
}
