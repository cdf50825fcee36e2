namespace ZenveFen.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public class ValidationSummaryInfo
    {
    }
}
