using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge
{
    /// <summary>
    /// Middle stud ridge.
    /// </summary>
    public class MiddleStudBlock
    {
        /// <summary>
        /// Block settings.
        /// </summary>
        public MiddleStudBlockSettings BlockSettings { get; set; } = new MiddleStudBlockSettings();

        /// <summary>
        /// Custom joined block.
        /// </summary>
        public CustomConnectionBase? Block { get; set; }
    }

    /// <summary>
    /// Middle block settings.
    /// </summary>
    public class MiddleStudBlockSettings
    {

    }
}
