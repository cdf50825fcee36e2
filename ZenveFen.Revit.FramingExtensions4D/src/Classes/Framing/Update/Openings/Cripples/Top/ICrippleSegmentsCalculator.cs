/*
 * Maps one CripplePlacementData to a list of VerticalFrameSegment items for top cripples, so
 * segment layout stays apart from element creation.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    using System.Collections.Generic;

    using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
    using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;

    public interface ICrippleSegmentsCalculator
    {
        List<VerticalFrameSegment> Calculate(CripplePlacementData placementData);
    }
}
