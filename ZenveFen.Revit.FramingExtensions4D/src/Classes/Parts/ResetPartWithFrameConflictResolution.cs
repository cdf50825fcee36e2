/*
 * Choices when resetting a part conflicts with its frame: none, skip, cancel, or delete frame and
 * continue.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts
{
    public enum ResetPartWithFrameConflictResolution
    {
        None,
        Skip,
        Cancel,
        DeleteFrameAndContinue
    }
}
