/*
 * How two elements connect: None (zero), an L join or a T join.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
    public enum TwoElementsConnectionType
    {
        None,
        L,
        T
    }
}
