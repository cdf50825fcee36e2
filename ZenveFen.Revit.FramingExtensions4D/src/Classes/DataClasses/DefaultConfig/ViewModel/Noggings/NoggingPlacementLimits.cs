/*
 * Limits where noggings are placed, either with respect to openings or by category.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum NoggingPlacementLimits
    {
        All,

        SkipOpenings,

        OnlyOpenings,

        OnlyWindowsCat,

        OnlyDoorsCat,

        OnlyOpeningsCat,
    }
}
