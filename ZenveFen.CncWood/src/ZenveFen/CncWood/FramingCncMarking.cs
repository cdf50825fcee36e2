using Autodesk.Revit.UI;

namespace ZenveFen.CncWood
{
    /// <summary>
    /// Writes into the model the positions that the CNC marking of the framing members prints. No
    /// file shows where these positions are kept, and no command runs this action, so nothing is
    /// written and the action ends Cancelled (its transaction is rolled back).
    /// </summary>
    public class FramingCncMarking
    {
        public static FramingCncMarking GetCncMarker(UIDocument uiDoc) => new FramingCncMarking();

        public Result WriteCncPositionsForMarking() => Result.Cancelled;
    }
}
