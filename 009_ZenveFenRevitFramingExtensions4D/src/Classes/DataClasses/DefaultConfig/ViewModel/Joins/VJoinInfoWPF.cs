namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    public class VJoinInfoWPF
    {
    }
}
