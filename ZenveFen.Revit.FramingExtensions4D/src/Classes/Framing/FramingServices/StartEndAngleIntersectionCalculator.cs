using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// The start and end slopes of a floor's or roof's members from the members they meet: a member whose start (end)
    /// lies on another member's line takes its bottom (top) slope from that member's direction.
    /// </summary>
    public class StartEndAngleIntersectionCalculator
    {
        private const double Tolerance = 1e-6;
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public StartEndAngleIntersectionCalculator(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void ReacalculateStartEndSlopesForRoofsFloors()
        {
            if (!GLOBAL_STATE.IsFloorRoof() || _frame == null)
            {
                return;
            }
            var fv = _frame.CommonWallFrameInfo.FrameV;
            var beams = _frame.GetAllFrameBeams(_doc, true).Where(x => x.GetLocationCurveCurve() != null).ToList();
            foreach (var beam in beams)
            {
                var curve = beam.GetLocationCurveCurve();
                var atStart = beams.FirstOrDefault(x => x.Id != beam.Id && x.GetLocationCurveCurve().Distance(curve.GetEndPoint(0)) < Tolerance);
                var atEnd = beams.FirstOrDefault(x => x.Id != beam.Id && x.GetLocationCurveCurve().Distance(curve.GetEndPoint(1)) < Tolerance);
                if (atStart != null)
                {
                    beam.SetBottomSlopeFromElementOnBottom(atStart, _frame, fv);
                }
                if (atEnd != null)
                {
                    beam.SetTopSlopeFromElementOnTop(atEnd, _frame, fv);
                }
            }
        }
    }
}
