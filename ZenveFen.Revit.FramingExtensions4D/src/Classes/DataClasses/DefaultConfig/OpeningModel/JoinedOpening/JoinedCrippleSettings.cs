using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    /// <summary>
    /// The cripples above the header of joined openings.
    /// </summary>
    public class JoinedCrippleSettings : TopCrippleSettings
    {
        /// <summary>
        /// Whether the cripples are spaced along the header that would span all the joined
        /// openings, rather than above each opening's own header.
        /// </summary>
        public bool TopCripplesPlacingByVirtualHeader { get; set; }
    }
}
