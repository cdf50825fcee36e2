namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomJoinAnalyzer
    {
    }
}
