#pragma warning disable 1591
// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// Mode extensions.
    /// </summary>
    public static class OpeningUpdateModeExtensions
    {
        /// <summary>
        /// Checks if horizontal update is allowed.
        /// </summary>
        public static bool IsHorizontalUpdateAllowed(this OpeningUpdateMode openingUpdateMode)
        {
            // Full allows both directions. Each Only mode allows just its own direction, and
            // any other value allows neither.
            return openingUpdateMode == OpeningUpdateMode.Full ||
                   openingUpdateMode == OpeningUpdateMode.OnlyHorizontalElements;
        }

        /// <summary>
        /// Checks if vertical update is allowed.
        /// </summary>
        public static bool IsVerticalUpdateAllowed(this OpeningUpdateMode openingUpdateMode)
        {
            // Mirrors the horizontal check, with OnlyVerticalElements in place of
            // OnlyHorizontalElements.
            return openingUpdateMode == OpeningUpdateMode.Full ||
                   openingUpdateMode == OpeningUpdateMode.OnlyVerticalElements;
        }
    }
}
