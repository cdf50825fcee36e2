/*
 * Finds four corner points of a parsed beam on the frame's back plane, adds the midpoints of the
 * bottom pair and the top pair, and re-expresses all six points against the frame's left, bottom
 * and back planes. CutParsingHelperUtils.FindCorner supplies the corners,
 * PointUtils.GetMiddlePoint the midpoints, and ModelParsingUtils.RecalculatePointByPlanes the
 * plane-relative points. The raw points and the recalculated points are returned together in one
 * BoundaryPointsByFrame.
 */
using Autodesk.Revit.DB;

using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.GeometryParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis {
  /// <summary>
  /// Holds no fields, so one instance can serve any number of Calculate calls and each result
  /// depends only on the two arguments.
  /// </summary>
  public class BeamBoundaryPointsCalculatorByFrame : IBeamBoundaryPointsCalculatorByFrame {
    public BoundaryPointsByFrame Calculate(IParsedHost frame, IParsedBeam pb) {
      // Each corner is chosen by a pair of direction vectors: LeftToRight with BottomToTop gives
      // the point stored as BLP, and negating one or both vectors gives BRP, TLP and TRP, all
      // searched on frame.BP.Back.
      var blp = CutParsingHelperUtils.FindCorner(pb, frame.Frame.FrameVectors.LeftToRight,
                                                     frame.Frame.FrameVectors.BottomToTop,
                                                     frame.BP.Back);
      var brp = CutParsingHelperUtils.FindCorner(pb, frame.Frame.FrameVectors.LeftToRight.Negate(),
                                                     frame.Frame.FrameVectors.BottomToTop,
                                                     frame.BP.Back);
      // The midpoint uses only the two bottom corners, so blp and brp must be found before it.
      var bcp = PointUtils.GetMiddlePoint(blp, brp);

      var tlp = CutParsingHelperUtils.FindCorner(pb, frame.Frame.FrameVectors.LeftToRight,
                                                     frame.Frame.FrameVectors.BottomToTop.Negate(),
                                                     frame.BP.Back);
      var trp = CutParsingHelperUtils.FindCorner(pb, frame.Frame.FrameVectors.LeftToRight.Negate(),
                                                     frame.Frame.FrameVectors.BottomToTop.Negate(),
                                                     frame.BP.Back);
      var tcp = PointUtils.GetMiddlePoint(tlp, trp);

      // Each raw point is recalculated against the frame's Left, Bottom and Back planes with the
      // same trailing false flag; the six calls differ only in the input point.
      var bcpbybp = ModelParsingUtils.RecalculatePointByPlanes(frame.DocH.Doc, blp,
                                                                               frame.BP.Left,
                                                                               frame.BP.Bottom,
                                                                               frame.BP.Back, false);
      var circledbybp = ModelParsingUtils.RecalculatePointByPlanes(frame.DocH.Doc, brp,
                                                                               frame.BP.Left,
                                                                               frame.BP.Bottom,
                                                                               frame.BP.Back, false);
      var ricledbybp = ModelParsingUtils.RecalculatePointByPlanes(frame.DocH.Doc, bcp,
                                                                               frame.BP.Left,
                                                                               frame.BP.Bottom,
                                                                               frame.BP.Back, false);

      var dcpbybp = ModelParsingUtils.RecalculatePointByPlanes(frame.DocH.Doc, tlp,
                                                                               frame.BP.Left,
                                                                               frame.BP.Bottom,
                                                                               frame.BP.Back, false);
      var epbybp = ModelParsingUtils.RecalculatePointByPlanes(frame.DocH.Doc, trp,
                                                                               frame.BP.Left,
                                                                               frame.BP.Bottom,
                                                                               frame.BP.Back, false);
      var fcpbybp = ModelParsingUtils.RecalculatePointByPlanes(frame.DocH.Doc, tcp,
                                                                               frame.BP.Left,
                                                                               frame.BP.Bottom,
                                                                               frame.BP.Back, false);

      // The local names do not follow the field names: bcpbybp is the recalculated BLP,
      // circledbybp the recalculated BRP, ricledbybp BCP, dcpbybp TLP, epbybp TRP and fcpbybp TCP.
      BoundaryPointsByFrame res
        = new BoundaryPointsByFrame() {
          BLP = blp,
          BRP = brp,
          BCP = bcp,
          TLP = tlp,
          TRP = trp,
          TCP = tcp,
          BLPbyFrameBP = bcpbybp,
          BRPbyFrameBP = circledbybp,
          BCPbyFrameBP = ricledbybp,
          TLPbyFrameBP = dcpbybp,
          TRPbyFrameBP = epbybp,
          TCPbyFrameBP = fcpbybp

        };

      return res;
    }

  }
}
