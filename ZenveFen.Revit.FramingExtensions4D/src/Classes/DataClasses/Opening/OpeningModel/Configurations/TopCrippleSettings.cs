namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// How the cripple studs above an opening's header are placed.
    /// </summary>
    public class TopCrippleSettings
    {
        public int StudCount { get; set; } = 2;

        public double Spacing { get; set; } = 2;

        public CrippleSpacingType SpacingType { get; set; }

        public bool DistributeBySpacing { get; set; } = true;

        public bool DiagonalPlacing { get; set; }

        public CrippleType PanelType { get; set; }

        public double DiagonalOffset { get; set; }

        public bool UseTrimmerFamilyForTopCripples { get; set; }

        public bool Rotate180 { get; set; }

        /// <summary>
        /// Whether the cripples under the sill are placed as those above the header.
        /// </summary>
        public bool TopAndBottomCripplesAreSame { get; set; } = true;
    }
}
