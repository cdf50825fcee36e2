namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend
{
    public class OpeningHorizontalExtendedTo
    {
    }
}
