namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// How the cripple studs under an opening's sill are placed.
    /// </summary>
    public class BottomCrippleSettings
    {
        public int StudCount { get; set; } = 2;

        public double Spacing { get; set; } = 2;

        public CrippleSpacingType SpacingType { get; set; }

        public bool DistributeBySpacing { get; set; } = true;

        /// <summary>
        /// Whether the bottom cripples stand under the top cripples.
        /// </summary>
        public bool AlignBottomCripplesWithTopCripples { get; set; } = true;

        public bool UseTrimmerFamilyForTopCripples { get; set; }

        public bool Rotate180First { get; set; }
    }
}
