namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class AdditionalDetails
    {
    }
}
