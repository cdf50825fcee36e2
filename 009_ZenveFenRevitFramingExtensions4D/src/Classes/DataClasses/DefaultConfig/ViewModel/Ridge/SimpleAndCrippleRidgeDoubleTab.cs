namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge
{
    public class SimpleAndCrippleRidgeDoubleTab
    {
    }
}
