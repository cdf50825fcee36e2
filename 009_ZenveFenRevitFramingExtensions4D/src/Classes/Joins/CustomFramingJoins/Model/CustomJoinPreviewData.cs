namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public class CustomJoinPreviewData
    {
    }
}
