using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Marks each member that runs along the frame with the way it was placed: "From Start" when its
    /// line runs from the frame's start towards its end, "From End" when it runs back. Members across
    /// the frame (studs) carry neither.
    /// </summary>
    public class SetElementPlacementDirection
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public SetElementPlacementDirection(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void SetPlacementDirection()
        {
            var startToEnd = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            foreach (var beam in _frame.GetAllFrameBeams(_doc, true))
            {
                if (!((beam.Location as LocationCurve)?.Curve is Line line))
                {
                    continue;
                }

                var along = line.Direction.DotProduct(startToEnd);
                var isFromStart = along > 1e-9;
                var isFromEnd = along < -1e-9;
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.PlacementIsFromStart, isFromStart);
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.PlacementIsFromEnd, isFromEnd);
            }
        }
    }
}
