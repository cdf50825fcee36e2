using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend
{
    /// <summary>
    /// A horizontal member of an opening (a sill or header) extended to the members it now runs
    /// between: the opening, the members at its start and end, and the member's line.
    /// </summary>
    public class OpeningHorizontalExtendedTo
    {
        public OpeningHorizontalExtendedTo(FrameOpening opening, PointAndElement start, PointAndElement end, LineBeamAndSegmentUID extendedElement)
        {
            Opening = opening;
            Start = start;
            End = end;
            ExtendedElement = extendedElement;
        }

        public FrameOpening Opening { get; }

        public PointAndElement Start { get; }

        public PointAndElement End { get; }

        public LineBeamAndSegmentUID ExtendedElement { get; }
    }
}
