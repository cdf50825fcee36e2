/*
 * Two ways to bound nogging arrays: at the frame middle, or one from each array.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    public enum ArrayNoggingsLimitType
    {
        MiddleOfFrame,
        OneFromArray1OneFromArray2
    }
}
