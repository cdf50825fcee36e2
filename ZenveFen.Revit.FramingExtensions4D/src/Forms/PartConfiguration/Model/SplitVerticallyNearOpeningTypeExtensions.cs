namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public static class SplitVerticallyNearOpeningTypeExtensions
    {
        /// <summary>Sheathing is split near openings for any choice but none.</summary>
        public static bool IsSplitRequired(this SplitVerticalyNearOpeningType splitType) =>
            splitType != SplitVerticalyNearOpeningType.None;

        /// <summary>The split goes on the stud or king nearest the opening, which has to be found.</summary>
        public static bool IsNearestElementRequired(this SplitVerticalyNearOpeningType splitType) =>
            splitType == SplitVerticalyNearOpeningType.OnNearestStud || splitType == SplitVerticalyNearOpeningType.OnNearestKing;
    }
}
