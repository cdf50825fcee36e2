/*
 * Computes stud groups for both sides of an element, handing back a left and a right
 * VerticalFrameSegmentGroup through out parameters instead of a return value.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    public interface IStudsCalculator
    {
        void GetLeftRightStudGroups(
            out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
            out VerticalFrameSegmentGroup rightVerticalSegmentGroup);
    }
}
