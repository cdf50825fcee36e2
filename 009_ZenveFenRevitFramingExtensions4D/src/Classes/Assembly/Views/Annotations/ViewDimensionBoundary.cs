namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations
{
    /// <summary>
    /// The planes that bound a view's crop box.
    /// </summary>
    public class ViewDimensionBoundary
    {
    }
}
