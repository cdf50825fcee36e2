using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// Tags of elements placed in views.
    /// </summary>
    public static class IndependentTagUtils
    {
        /// <summary>
        /// Places a tag of the element in the view, its head at the point, with a leader when asked.
        /// </summary>
        public static IndependentTag CreateTag(Document doc, View view, Element element, bool useLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ point)
        {
            return IndependentTag.Create(doc, view.Id, new Reference(element), useLeader,
                (Autodesk.Revit.DB.TagMode)(int)tagMode, (Autodesk.Revit.DB.TagOrientation)(int)tagOrientation, point);
        }
    }
}
