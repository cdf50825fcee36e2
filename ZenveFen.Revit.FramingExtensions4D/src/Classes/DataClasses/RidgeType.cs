/*
 * Ridge filters: any ridge, non-stepped variants, or stepped top and bottom variants.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum RidgeType
    {
        Any,

        NonSteeped,

        NonSteepedTop,

        NonSteepedBottom,

        SteepedTopRidge,

        SteepedBottomRidge,

        SteepedBottomOrTopRidge,
    }
}
