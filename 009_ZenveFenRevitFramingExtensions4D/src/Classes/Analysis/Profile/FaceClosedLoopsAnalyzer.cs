namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile
{
    public class FaceClosedLoopsAnalyzer
    {
    }
}
