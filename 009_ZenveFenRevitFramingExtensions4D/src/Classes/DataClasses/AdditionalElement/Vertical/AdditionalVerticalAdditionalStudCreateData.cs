namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    public class AdditionalVerticalAdditionalStudCreateData : AdditionalVerticalCreateData
    {
    }
}
