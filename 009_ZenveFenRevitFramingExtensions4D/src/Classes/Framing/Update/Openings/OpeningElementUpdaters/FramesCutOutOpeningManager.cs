namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    public class FramesCutOutOpeningManager
    {
    }
}
