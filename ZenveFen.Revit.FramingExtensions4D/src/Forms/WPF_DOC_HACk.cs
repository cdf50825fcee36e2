using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Carries the project document to the view models of a window, which read it where they
    /// need the model.
    /// </summary>
    public class WPF_DOC_HACk
    {
        public Document ProjectDocument { get; set; }
    }
}
