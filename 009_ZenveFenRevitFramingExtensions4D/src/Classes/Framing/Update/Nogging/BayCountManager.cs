namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public class BayCountManager
    {
    }
}
