using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The members that each nogging of a row is built of: a custom connection of one or more
    /// framing types.
    /// </summary>
    public class NoggingBlock
    {
        public CustomConnectionBase Block { get; set; } = new CustomConnectionBase();
    }
}
