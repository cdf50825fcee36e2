/*
 * Builds the boundary points of a sheet within a frame. It copies the sheet's four corners and
 * adds bottom and top centre points, each the midpoint of its edge. It then re-expresses all six
 * points against the frame's left, bottom and back bounding planes through ModelParsingUtils,
 * using the frame's own document. The plane conversion depends on the corner and centre points
 * already being set, so it must run after them.
 */
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.Models;

// ReSharper disable once CheckNamespace

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
  public class PanelBoundaryPointsCalculatorByFrame : IPanelBoundaryPointsCalculatorByFrame
  {
    /// <inheritdoc/>
    public BoundaryPointsByFrame Calculate( IParsedHost frame, IParsedSheat sheat )
    {
      // The centre points are derived from the corners, for example BLP (0,0,0) and BRP (4,0,0)
      // give BCP (2,0,0).
      var result = new BoundaryPointsByFrame()
      {
         BLP = sheat.BP.BLP,

         TLP = sheat.BP.TLP,
         TRP = sheat.BP.TRP,
         BRP = sheat.BP.BRP,
         BCP = ( sheat.BP.BLP ).GetMiddlePoint( sheat.BP.BRP ),
         TCP = ( sheat.BP.TLP ).GetMiddlePoint( sheat.BP.TRP ),


      };

      // All six calls pass the same three frame planes in the same order, so every *byFrameBP
      // point is measured in one shared frame reference.
      result.BLPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes( frame.DocH.Doc, result.BLP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back );
      result.BRPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes( frame.DocH.Doc, result.BRP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back );
      result.BCPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes( frame.DocH.Doc, result.BCP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back );

      result.TLPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes( frame.DocH.Doc, result.TLP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back );
      result.TRPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes( frame.DocH.Doc, result.TRP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back );
      result.TCPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes( frame.DocH.Doc, result.TCP, frame.BP.Left, frame.BP.Bottom, frame.BP.Back );

      return result;
    }
  }
}
