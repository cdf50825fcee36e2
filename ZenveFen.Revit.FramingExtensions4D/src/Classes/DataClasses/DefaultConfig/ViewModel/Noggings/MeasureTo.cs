/*
 * Point a measurement goes to: center, bottom, or top.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum MeasureTo
    {
        Center,
        Bottom,
        Top,
    }
}
