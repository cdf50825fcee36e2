using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes
{
    /// <summary>
    /// A grid line of a curtain wall with its id and its whole curve, as read when the grid was collected.
    /// </summary>
    public class GridLinesObject
    {
        public CurtainGridLine CurtainGridLine { get; set; }

        public ElementId ElementId { get; set; }

        public Curve Curve { get; set; }

        public GridLinesObject(CurtainGridLine curtainGridLine, ElementId elementId, Curve curve)
        {
            CurtainGridLine = curtainGridLine;
            ElementId = elementId;
            Curve = curve;
        }
    }
}
