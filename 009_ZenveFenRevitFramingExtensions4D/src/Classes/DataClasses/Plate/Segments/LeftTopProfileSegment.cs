namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    public class LeftTopProfileSegment
    {
    }
}
