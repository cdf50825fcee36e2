using System;

namespace ZenveFen.SplitExtentions.Utilities
{
    /// <summary>How members are laid out evenly along a length.</summary>
    public static class LayoutSplitUtils
    {
        /// <summary>
        /// The spacing that divides the length into equal parts none longer than the maximal
        /// spacing: the maximal spacing itself where the length is a multiple of it, less where it
        /// is not (a length of 10 with at most 4 gives 3 parts of 3.33).
        /// </summary>
        public static double RecalculateStudSpacing(double length, double maxSpacing)
        {
            if (maxSpacing <= 0 || length <= 0)
            {
                return maxSpacing;
            }
            var parts = Math.Ceiling(length / maxSpacing - 1e-9);
            return length / Math.Max(parts, 1);
        }
    }
}
