namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm
{
    public class AdditionalDetailsVM
    {
    }
}
