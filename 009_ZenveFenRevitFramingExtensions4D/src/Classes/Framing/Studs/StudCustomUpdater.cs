namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public class StudCustomUpdater
    {
    }
}
