/*
 * Role codes for frame members, each given an explicit integer so numbers stay fixed if lines
 * move. Values run 0 to 53 with no gaps, but 46 belongs to two names, so 55 names map to 54
 * values, and INVALID sits at 20 rather than at either end.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark
{
    public enum StudType
    {
        /// <summary>
        /// BottomStud is 0, so default(StudType) and any unset field read as BottomStud, not
        /// INVALID.
        /// </summary>
        BottomStud = 0,
        TopStud = 1,
        WallEndStud = 2,
        VerticalStud = 3,
        KingStud = 4,
        TrimmerStud = 5,
        TopTrimmerStud = 6,
        BottomTrimmerStud = 7,
        TopCrippleStud = 8,
        BottomCripleStud = 9,
        SillStud = 10,
        HeaderStud = 11,
        TJoinStud = 12,
        RidgeStud = 13,
        NoggingStud = 14,
        WallEndLEnd = 15,
        WallEndFEnd = 16,
        BracingStud = 17,
        SheetingWallOrPart = 18,
        Assembly = 19,
        INVALID = 20,
        VJoinStud = 21,
        BlockStud = 22,
        CutOpeningStud = 23,
        HorAdditionalElementStud = 24,
        VerAdditionalElementStud = 25,
        VerHoleElement = 26,
        DetailsOnHorizontal = 27,
        DetailsOnVerticalFace = 28,
        NoggingStud2 = 29,
        DetailsOnStud = 30,
        VerticalNoggingStud = 31,
        Sheeting2 = 32,
        HeaderFrameBottom = 33,
        AdditionalSupportStudFromCurtainWall = 34,
        VerticalFreeNoggingStud = 35,
        MainFramePart = 36,
        BracingGroupStud = 37,
        TopSupportHeaderStud = 38,
        HeaderFrameStud = 39,
        TopCover = 40,
        BottomPad = 41,
        PreassembledOpening = 42,
        TopCrippleRidgeStud = 43,
        SillFrameStud = 44,
        SillFrameBottom = 45,
        VerAdditionalElementSupportStud = 46,
        /// <summary>
        /// Because both names are 46 they compare equal, ToString or Enum.GetName may print either,
        /// and a switch cannot list both as case labels.
        /// </summary>
        AddedExternalFreeFrameElement = 46,  // the same as VerAdditionalElementSupportStud
        /// <summary>
        /// Numbering resumes at 47 after the shared 46, so no value is skipped.
        /// </summary>
        AdditionalVerticalBlock = 47,
        WallStartSegmentStud = 48, //vertical stud as wall start segment - Main frame pard
        WallEndSegmentStud = 49, //vertical stud as wall end segment - Main frame pard
        VerticalBlockStud = 50,
        Chord = 51, //truss frame members
        Top = 52,
        Bottom = 53
    }
}
