namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
    public class SharedSegmentDatabase
    {
    }
}
