/*
 * Computes a beam's boundary points for a schedule. The four corners and two midpoints are found
 * on the frame's back plane, as in the frame calculator, but they are recalculated against the
 * beam's own Left, Bottom and TopSide planes. All six recalculated points are then shifted by one
 * translation, which puts the recalculated bottom-left corner at the origin, so the other points
 * become offsets from that corner. The raw corners are returned unchanged beside them.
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
  /// Holds no fields; each call works only from its two arguments.
  /// </summary>
  public class BeamBoundaryPointsCalculatorForSchedule : IBeamBoundaryPointsCalculatorByFrame {

    public BoundaryPointsByFrame Calculate(IParsedHost frame, IParsedBeam pb) {
      // The corner search still uses the frame's direction vectors and frame.BP.Back; only the
      // recalculation below switches to the beam's planes.
      var blp = CutParsingHelperUtils.FindCorner(pb, frame.Frame.FrameVectors.LeftToRight,
                                                     frame.Frame.FrameVectors.BottomToTop,
                                                     frame.BP.Back);
      var brp = CutParsingHelperUtils.FindCorner(pb, frame.Frame.FrameVectors.LeftToRight.Negate(),
                                                     frame.Frame.FrameVectors.BottomToTop,
                                                     frame.BP.Back);
      var bcp = PointUtils.GetMiddlePoint(blp, brp);

      var tlp = CutParsingHelperUtils.FindCorner(pb, frame.Frame.FrameVectors.LeftToRight,
                                                     frame.Frame.FrameVectors.BottomToTop.Negate(),
                                                     frame.BP.Back);
      var trp = CutParsingHelperUtils.FindCorner(pb, frame.Frame.FrameVectors.LeftToRight.Negate(),
                                                     frame.Frame.FrameVectors.BottomToTop.Negate(),
                                                     frame.BP.Back);
      var tcp = PointUtils.GetMiddlePoint(tlp, trp);

      // Unlike the frame calculator, the reference planes here come from pb.BP, with TopSide in
      // the third position.
      var bcpbybp = ModelParsingUtils.RecalculatePointByPlanes(frame.DocH.Doc, blp,
                                                                               pb.BP.Left,
                                                                               pb.BP.Bottom,
                                                                               pb.BP.TopSide, false);

      // The translation is built from the recalculated bottom-left point before that variable is
      // overwritten. For example, if bcpbybp is (2, 3, 0), the shift is (-2, -3, 0), so bcpbybp
      // becomes (0, 0, 0) and a recalculated point at (5, 3, 0) becomes (3, 0, 0).
      var trans = Transform.CreateTranslation(XYZ.Zero - bcpbybp);

      bcpbybp = trans.OfPoint(bcpbybp);
      // Each remaining point is recalculated first and translated second, so all six points share
      // the same origin.
      var circledbybp = trans.OfPoint(ModelParsingUtils.RecalculatePointByPlanes(frame.DocH.Doc, brp,
                                                                                             pb.BP.Left,
                                                                                             pb.BP.Bottom,
                                                                                             pb.BP.TopSide, false));
      var ricledbybp = trans.OfPoint(ModelParsingUtils.RecalculatePointByPlanes(frame.DocH.Doc, bcp,
                                                                                            pb.BP.Left,
                                                                                            pb.BP.Bottom,
                                                                                            pb.BP.TopSide, false));
      var dcpbybp = trans.OfPoint(ModelParsingUtils.RecalculatePointByPlanes(frame.DocH.Doc, tlp,
                                                                                              pb.BP.Left,
                                                                                              pb.BP.Bottom,
                                                                                              pb.BP.TopSide, false));
      var epbybp = trans.OfPoint(ModelParsingUtils.RecalculatePointByPlanes(frame.DocH.Doc, trp,
                                                                                            pb.BP.Left,
                                                                                            pb.BP.Bottom,
                                                                                            pb.BP.TopSide, false));
      var fcpbybp = trans.OfPoint(ModelParsingUtils.RecalculatePointByPlanes(frame.DocH.Doc, tcp,
                                                                                             pb.BP.Left,
                                                                                             pb.BP.Bottom,
                                                                                             pb.BP.TopSide, false));

      // As in the frame calculator, bcpbybp fills BLPbyFrameBP and the other locals map in order
      // to BRP, BCP, TLP, TRP and TCP; here these fields hold beam-relative, translated values.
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
