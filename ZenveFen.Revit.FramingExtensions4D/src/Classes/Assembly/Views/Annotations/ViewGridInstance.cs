using ZenveFen.Revit.FramingExtensions4D.NewFolder;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations
{
    /// <summary>
    /// A grid marker placed in a view: the grid of the model and the marker instance that names it.
    /// </summary>
    public class ViewGridInstance
    {
        public PersistableElement GridInModel { get; set; }

        public PersistableElement GridAnnotationInView { get; set; }
    }
}
