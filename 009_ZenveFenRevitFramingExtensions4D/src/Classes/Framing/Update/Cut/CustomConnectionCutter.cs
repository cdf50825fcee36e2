namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class CustomConnectionCutter
    {
    }
}
