namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers
{
    public class GirderInsertionDataProvider
    {
    }
}
