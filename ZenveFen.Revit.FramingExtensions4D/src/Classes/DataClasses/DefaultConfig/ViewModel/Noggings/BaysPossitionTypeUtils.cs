namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public static class BaysPossitionTypeUtils
    {
        /// <summary>The positions that follow the frame's L joins (resolved to a side by the joins of its ends).</summary>
        public static bool IsLConnection(this BaysPossitionType position)
        {
            switch (position)
            {
                case BaysPossitionType.LCorner:
                case BaysPossitionType.LOuterCorner:
                case BaysPossitionType.LInnerCorner:
                case BaysPossitionType.LButt:
                case BaysPossitionType.LButtInnerCorner:
                case BaysPossitionType.LButtOuterCorner:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsStartOrEnd(this BaysPossitionType position)
        {
            return position == BaysPossitionType.StartSide || position == BaysPossitionType.EndSide;
        }

        /// <summary>Diagonal noggings have no joins to follow: they take the plain positions only.</summary>
        public static bool IsValid(this BaysPossitionType position, bool isDiagonal)
        {
            return !isDiagonal || !position.IsLConnection();
        }
    }
}
