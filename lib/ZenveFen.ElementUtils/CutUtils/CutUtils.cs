namespace ZenveFen.ElementUtils.CutUtils
{
    /// <summary>
    /// How the add-ins cut one solid with another.
    /// </summary>
    public static class CutUtils
    {
        /// <summary>
        /// Passed to SolidSolidCutUtils.AddCutBetweenSolids: the faces of the cutting solid are split
        /// where the cut meets them. The tool settings set it.
        /// </summary>
        public static bool CUT_SPLIT_FACES = true;
    }
}
