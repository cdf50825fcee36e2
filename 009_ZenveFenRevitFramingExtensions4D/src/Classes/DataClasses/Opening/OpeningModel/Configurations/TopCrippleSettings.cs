namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    public class TopCrippleSettings
    {
    }
}
