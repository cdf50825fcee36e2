using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class FacingUtils
    {
        /// <summary>
        /// A family instance's facing flip, or a wall's flip; other elements are never flipped.
        /// </summary>
        public static bool IsFacingFliped(this Element element)
        {
            return (element as FamilyInstance)?.FacingFlipped ?? (element as Wall)?.Flipped ?? false;
        }

        /// <summary>
        /// A family instance's hand flip; other elements are never flipped.
        /// </summary>
        public static bool IsHandFliped(this Element element)
        {
            return (element as FamilyInstance)?.HandFlipped ?? false;
        }
    }
}
