namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class SharedSegmentAndSillHeaderBase
    {
    }
}
