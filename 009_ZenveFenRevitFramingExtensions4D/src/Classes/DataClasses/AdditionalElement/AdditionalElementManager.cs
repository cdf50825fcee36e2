namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    public class AdditionalElementManager
    {
    }
}
