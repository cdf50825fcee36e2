namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.ArcModel
{
    public class FrameBasePlaneVectors
    {
    }
}
