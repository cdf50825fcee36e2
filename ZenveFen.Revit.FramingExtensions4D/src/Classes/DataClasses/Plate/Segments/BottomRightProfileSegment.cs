namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>A bottom plate segment of the right group of the bottom profile.</summary>
    public class BottomRightProfileSegment : BottomProfileSegment
    {
    }
}
