/*
 * Whether a plate end's lengthening is worked out from the profile or done by other elements.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public enum EndLengthenType
    {
        AutoCalculatedFromProfile,
        ExternallyLengthenedByOtherElements
    }
}
