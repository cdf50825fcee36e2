/*
 * Validity states of a link: valid, not valid, or allowed though not valid.
 */
namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    public enum LinkValidity
    {
        Valid = 0,
        NotValid = 1,
        AlowedNotWalid = 2
    }
}
