/*
 * Lists the wall join kinds under short code names; FTS is first, so it is the value 0 and the
 * default.
 */
namespace ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    public enum WallJoinType
    {
        FTS,
        F,
        FLE,
        L,
        T,
        ALL,
        R,
        LI,
        FLI,
        FTI,
        FSplitted,
        FFlippedStart,
        FEnd,
        FS,
        FE,
        V,
        VI,
        VFI,
        VFE,
        FWS,
        FWE
    }
}
