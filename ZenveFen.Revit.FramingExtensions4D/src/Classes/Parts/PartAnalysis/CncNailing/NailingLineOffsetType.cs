/*
 * Names the offsets and settings of the nailing lines of a sheathing part. Members have no
 * explicit values, so each takes its position from 0, and inserting or moving one renumbers all
 * that follow.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    /// <summary>
    /// The offsets and settings of the nailing lines of a sheathing part.
    /// </summary>
    public enum NailingLineOffsetType
    {
        /// <summary>
        /// As the first member, FromEdgeMain is the default value of this type.
        /// </summary>
        FromEdgeMain,
        FromEdgeMainAlong,
        FromEdgeTop,
        FromEdgeBottom,
        FromSideEdge_Nr1,
        FromParallelSplitEdge_Nr2,
        FromSelf_Nr3,
        FromSelfEnd_Nr4,
        FromSelfEnd_Nr4Studs,
        FromSplitingEdge_Nr5,
        FromSplitingEdgeVertical_Nr5,
        MinimalFromSideEdge_Nr6,
        HorizontalCenterNailingbyLength,
        VerticalCenterNailingbyWidth,
        TopCrossElementDistance,
        BottomCrossElementDistance,
        DistanceFromSolidEdge,
        OffsetFromLayer,
        OppositeBladeOverlappingTopAndBottom,
        MinimumDistanceBetweenLines,
        MinimumLineLength,
        Length,
        Spacing,
        NailingSpacing,
        NailingSpacingExterior,
        NailingSpacingInterior,
        NailToStuds,
        NailingDeviceIndex,
        NailingToolIndex,
    }
}
