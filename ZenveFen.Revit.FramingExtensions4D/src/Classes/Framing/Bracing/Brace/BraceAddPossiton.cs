/*
 * Sides a brace can be added to; NONE is zero, the others 1 to 4.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    public enum BraceAddPossiton
    {
        NONE = 0,//default
        ToExternalSide,
        ToInternalSide,
        ToCenter,
        ToCenterSided
    }
}
