/*
 * Accepts a diagonal nogging placement only if the enum declares it, so an integer cast to an
 * undeclared value returns false.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public static class DiagonalNoggingPlacementTypeUtils
    {
        /// <summary>Every placement that has a caption is offered.</summary>
        public static bool IsValidEnumValueForUI(this DiagonalNoggingPlacementType placementType)
        {
            return System.Enum.IsDefined(typeof(DiagonalNoggingPlacementType), placementType);
        }
    }
}
