using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
    /// <summary>
    /// A vertical member of an opening (a king, a trimmer) deleted while the opening was updated:
    /// its kind and the side of the opening it stood on.
    /// </summary>
    public class DeletedVerticalOpeningElementInfo
    {
        public StudType FrameElementType { get; set; }

        public FrameSide FrameSide { get; set; }
    }
}
