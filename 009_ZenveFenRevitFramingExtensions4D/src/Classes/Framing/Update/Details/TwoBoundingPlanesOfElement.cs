namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details
{
    public class TwoBoundingPlanesOfElement
    {
    }
}
