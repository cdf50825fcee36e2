namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// The tree of the dimensioning configuration window.
    /// </summary>
    public class MainTreeViewModel
    {
    }
}
