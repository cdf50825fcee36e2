using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// The cripples above an opening's header: the members each cripple is built of, and how
    /// they are placed.
    /// </summary>
    public class TopCrippleBlock
    {
        public CustomConnectionBase CustomConnection { get; set; }

        public TopCrippleSettings Settings { get; set; } = new TopCrippleSettings();
    }
}
