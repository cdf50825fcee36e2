using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// What becomes of the other members of the frame that a nogging passes through.
    /// </summary>
    public class DeleteOtherIntersectedElementsOptions
    {
        public ElementIntersectsBoundingBoxResolveType DeleteOtherElementsThenNoggingIntersectsThemResolveType { get; set; }
    }
}
