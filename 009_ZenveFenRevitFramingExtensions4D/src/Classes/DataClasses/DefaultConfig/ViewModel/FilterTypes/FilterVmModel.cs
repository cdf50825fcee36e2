namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes
{
    public class FilterVmModel<TElement, TParameter, TValue>
    {
    }
}
