namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    /// <summary>
    /// Reads what a detail family's name says it cuts; names are compared without regard to case.
    /// </summary>
    internal static class DetailFamilyNames
    {
        public static bool Names(string familyName, string word)
        {
            return familyName.IndexOf(word, System.StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Dovetail, also in the product's own spelling "dovtail".
        /// </summary>
        public static bool NamesDovetail(string familyName)
        {
            return Names(familyName, "dovetail") || Names(familyName, "dovtail");
        }
    }
}
