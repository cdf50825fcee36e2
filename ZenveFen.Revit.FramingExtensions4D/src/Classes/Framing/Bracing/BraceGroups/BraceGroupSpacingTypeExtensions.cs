namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public static class BraceGroupSpacingTypeExtensions
    {
        /// <summary>Braces follow one another at a set step until the line ends, the rest left over.</summary>
        public static bool IsFillToEnd(this BraceGroupSpacingType spacingType)
        {
            return spacingType == BraceGroupSpacingType.FixedSpacing || spacingType == BraceGroupSpacingType.FixedAngle;
        }

        /// <summary>Only a line filled to its end may leave room for a last diagonal.</summary>
        public static bool IsValidForAddLastDiagonal(this BraceGroupSpacingType spacingType)
        {
            return spacingType.IsFillToEnd();
        }
    }
}
