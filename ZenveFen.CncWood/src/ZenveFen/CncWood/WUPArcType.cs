/*
 * Arc kinds, with Invalid as the zero default value.
 */
namespace ZenveFen.CncWood
{
    public enum WUPArcType
    {
        Invalid,
        Acw,
        Acc,
        ACW,
        ACC,

        ArcSmallerThanPI,

        ArcLargerThanPI,
    }
}
