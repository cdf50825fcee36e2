namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer
{
    /// <summary>
    /// Hides in an assembly view the elements of the layers that the view does not show.
    /// </summary>
    public interface IAssemblyViewLayerElementVisibility
    {
    }
}
