/*
 * Computes the same twelve boundary points as the back-plane calculator, but finds the corners on
 * the frame's front plane and gets the frame-relative points from an injected
 * IPointByFrameBoundigPlanesProvider. Before those calls it narrows the shared
 * PlaneUtils.TRESHOLD, rebuilds the beam's bounding side lines and replaces the bottom-left corner
 * with an end point of one of them. The earlier tolerance is put back once all six points have
 * been provided.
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
  public class BeamBoundaryPointsCalculatorByFrameBTLX : IBeamBoundaryPointsCalculatorByFrame {
    /// <summary>
    /// Set once by the constructor and used for all six plane-relative points.
    /// </summary>
    IPointByFrameBoundigPlanesProvider _pointByFrameBoundigPlanesProvider;
    public BeamBoundaryPointsCalculatorByFrameBTLX(IPointByFrameBoundigPlanesProvider pointByFrameBoundigPlanesProvider) {
      _pointByFrameBoundigPlanesProvider = pointByFrameBoundigPlanesProvider;
    }

    public BoundaryPointsByFrame Calculate(IParsedHost frame, IParsedBeam pb) {
      var blp = CutParsingHelperUtils.FindCorner(pb, frame.Frame.FrameVectors.LeftToRight,
                                                     frame.Frame.FrameVectors.BottomToTop,
                                                     frame.BP.Front);
      var brp = CutParsingHelperUtils.FindCorner(pb, frame.Frame.FrameVectors.LeftToRight.Negate(),
                                                     frame.Frame.FrameVectors.BottomToTop,
                                                     frame.BP.Front);
      var bcp = PointUtils.GetMiddlePoint(blp, brp);

      var tlp = CutParsingHelperUtils.FindCorner(pb, frame.Frame.FrameVectors.LeftToRight,
                                                     frame.Frame.FrameVectors.BottomToTop.Negate(),
                                                     frame.BP.Front);
      var trp = CutParsingHelperUtils.FindCorner(pb, frame.Frame.FrameVectors.LeftToRight.Negate(),
                                                     frame.Frame.FrameVectors.BottomToTop.Negate(),
                                                     frame.BP.Front);
      var tcp = PointUtils.GetMiddlePoint(tlp, trp);

      // TRESHOLD is static, so 0.001 applies to every PlaneUtils use until it is restored below;
      // ptold keeps the caller's value.
      var ptold = Geometry.PlaneUtils.TRESHOLD;
      Geometry.PlaneUtils.TRESHOLD = 0.001;

      // The side lines have to be calculated before TableFenceOpositeL is read on the next line.
      pb.BP.CalculateBoundingSideLines();

      // blp becomes the end point at index 0 of that line, while bcp was already computed from the
      // earlier FindCorner result and stays the midpoint of that earlier corner and brp.
      blp = CurveUtils.GetEndPoint(pb.BP.TableFenceOpositeL, 0);

      // Each provider call gets the frame, the frame's BP and one point, so the six results differ
      // only in the point passed in.
      var bcpbybp = _pointByFrameBoundigPlanesProvider
        .Provide(new PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, blp));
      var circledbybp = _pointByFrameBoundigPlanesProvider
        .Provide(new PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, brp));
      var ricledbybp = _pointByFrameBoundigPlanesProvider
        .Provide(new PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, bcp));
      var dcpbybp = _pointByFrameBoundigPlanesProvider
        .Provide(new PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, tlp));
      var epbybp = _pointByFrameBoundigPlanesProvider
        .Provide(new PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, trp));
      var fcpbybp = _pointByFrameBoundigPlanesProvider
        .Provide(new PointByFrameBoundigPlanesProviderArgs(frame, frame.BP, tcp));

      Geometry.PlaneUtils.TRESHOLD = ptold;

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
