using Autodesk.Revit.DB;

namespace ZenveFen.SplitExtentions.Models
{
    /// <summary>
    /// A host element (a roof, floor or wall) and the face of it that was picked to work on.
    /// </summary>
    public class HostM
    {
        public Element HostElement { get; set; }

        public HostFaceM SelectedFace { get; set; }
    }
}
