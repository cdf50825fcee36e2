namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class FrameAsCurveModel
    {
    }
}
