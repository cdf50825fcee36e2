namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Openings
{
    public class OpeningIntersector
    {
    }
}
