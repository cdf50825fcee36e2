namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    public class ConnectsToTopBottomProfileHelper
    {
    }
}
