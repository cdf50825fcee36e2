namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public class ResolveFramingQuestionsOptions
    {
    }
}
