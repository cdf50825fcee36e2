namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
    public class CustomJoinedTrimmerVM
    {
    }
}
