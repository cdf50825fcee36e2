using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// The cripples under an opening's sill: the members each cripple is built of, and how they
    /// are placed.
    /// </summary>
    public class BottomCrippleBlock
    {
        public CustomConnectionBase CustomConnection { get; set; }

        public BottomCrippleSettings Settings { get; set; } = new BottomCrippleSettings();
    }
}
