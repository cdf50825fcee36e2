namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Purlin.Mark
{
    public class MarkParametersWithFramingLayer
    {
    }
}
