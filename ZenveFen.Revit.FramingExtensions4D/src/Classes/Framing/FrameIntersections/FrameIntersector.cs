/*
 * Adjusts how horizontal framing members join vertical ones. Every horizontal segment of the frame
 * is tested against every vertical. Where a horizontal endpoint lies on a vertical's line, the
 * horizontal beam's start or end data is set against that vertical. Plates are skipped at a point
 * that another plate of the same type also touches.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameIntersections {
  public class FrameIntersector {
    readonly TotalFrame _totalWallFrame;
    readonly Document _doc;
    public FrameIntersector(TotalFrame totalWallFrame, Document doc) {
      _totalWallFrame = totalWallFrame;
      _doc = doc;
    }


    /// <summary>
    /// Builds the vertical and horizontal lists once, then checks each combination, so the work
    /// grows as horizontals times verticals. Any exception ends the whole pass silently, and beams
    /// already updated keep their new data.
    /// </summary>
    public void RecalculateStartEndData(bool headerOrSillExtended)
    {
      try {
        var verticals = TotalFrameUtils.GetVerticalLinesAndBeams(_totalWallFrame, _doc);
        var horizontal = _totalWallFrame.GetHorizontalLinesAndBeams(_doc);

        foreach (var hor in horizontal)
          foreach (var ver in verticals)
            RecalculateStartEndData(ver, hor, horizontal);
      } catch { }
    }

    static void RecalculateStartEndData(LineBeamAndSegmentUID ver, LineBeamAndSegmentUID hor,
      List<LineBeamAndSegmentUID> horizontal) {
      if (StudTypeUtilities.IsStudTypeValidForRotateElementsLikeKings(ver.TypeOfStud) ||
          StudTypeUtilities.IsStudTypeValidForTopBottomPlateAndOpeningRecalculation(hor.TypeOfStud, ver.TypeOfStud) ||
          StudTypeUtilities.IsStudTypeValidForRidgeAndTopBottomPlateRecalculation(hor.TypeOfStud, ver.TypeOfStud))
      {
        var start = hor.SegmentLine.GetEndPoint(0);
        var end = hor.SegmentLine.GetEndPoint(1);
        var startOn = ver.SegmentLine.IsPointOnCurve(start);
        var endOn = ver.SegmentLine.IsPointOnCurve(end);

        var isOpCo = false;
        // A plate joint shared with another plate of the same type is left alone. For example, if
        // two top plates both start at the stud's point (0,0), neither gets start data set against
        // the stud. The start point is tested when it lies on the vertical, and the end point
        // otherwise.
        if (StudTypeUtilities.IsStudTypeValidForRidgeAndTopBottomPlateRecalculation(hor.TypeOfStud, ver.TypeOfStud) ||
            StudTypeUtilities.IsTopBottomPlate(hor.TypeOfStud)) {
          var startEndPlates = horizontal.Where(plate =>
            plate.TypeOfStud == hor.TypeOfStud && plate.SegmentBeam.Id != hor.SegmentBeam.Id);
          var allOn = false;
          if (startOn)
            allOn = startEndPlates.Any(plate =>
              plate.SegmentLine.IsPointOnCurve(start));
          else
            allOn = startEndPlates.Any(plate =>
              plate.SegmentLine.IsPointOnCurve(end));
          isOpCo = allOn;
        }

        if (!isOpCo) {
          if (startOn) Utils.BeamCreator.SetStartData(hor.SegmentBeam, ver.SegmentBeam, true, false, false, false);
          if (endOn) Utils.BeamCreator.SetEndData(hor.SegmentBeam, ver.SegmentBeam, true, false, false, false);
        }
      }
    }



  }
}
