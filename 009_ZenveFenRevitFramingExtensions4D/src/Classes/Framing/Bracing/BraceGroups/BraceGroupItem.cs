namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class BraceGroupItem
    {
    }
}
