/*
 * Filters frame hosts: always, structural only, or non-structural.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum FrameHostStructuralFilter
    {
        Always,
        Structural,
        NonStructutral
    }
}
