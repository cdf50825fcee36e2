using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    /// <summary>
    /// The trimmers under the sill between a window and a door that are joined: the members of
    /// both sides in one joint.
    /// </summary>
    public class DoubleWindowDoorPositionTrimmerJoin
    {
        public CustomConnectionBase Block { get; set; } = new CustomConnectionBase();

        /// <summary>
        /// The side width of the first member that places any beam; null when there is no joint.
        /// </summary>
        public double? GetFirstItemSideWidth(Document doc, double currentLayerWidth)
        {
            return Block?.Definition?.GetFirstItemSideWidth(doc, currentLayerWidth);
        }
    }
}
