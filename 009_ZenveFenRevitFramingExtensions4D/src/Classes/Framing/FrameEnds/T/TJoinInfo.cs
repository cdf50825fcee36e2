namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    public class TJoinInfo
    {
    }
}
