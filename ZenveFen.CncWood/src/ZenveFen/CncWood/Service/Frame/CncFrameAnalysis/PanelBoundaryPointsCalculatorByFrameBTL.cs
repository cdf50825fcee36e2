/*
 * Does the same work as the ModelParsingUtils-based calculator: it copies the sheet corners, adds
 * the top and bottom midpoints and expresses all six points against the frame. The difference is
 * that each point is converted by an injected provider. That provider gets the frame, the frame's
 * bounding planes and the point bundled into one args object. Because both calculators implement
 * the same interface, either can be chosen when they are wired up, and the conversion rule can
 * change without touching this class.
 */
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.Models;

// ReSharper disable once CheckNamespace
namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
  public class PanelBoundaryPointsCalculatorByFrameBTL : IPanelBoundaryPointsCalculatorByFrame
  {
    /// <summary>
    /// This provider is the only source of the *byFrameBP values, so its behaviour fully decides
    /// the frame-relative coordinates.
    /// </summary>
    private IPointByFrameBoundigPlanesProvider _pointByFrameBoundigPlanesProvider;
    private ElementExtentions.DocumentContainer _docH;

    /// <summary>
    /// Both dependencies come in through the constructor, and the provider must not be null,
    /// because Calculate calls it six times.
    /// </summary>
    public PanelBoundaryPointsCalculatorByFrameBTL( ElementExtentions.DocumentContainer docH,
      IPointByFrameBoundigPlanesProvider pointByFrameBoundigPlanesProvider )
    {
      _docH = docH;
      _pointByFrameBoundigPlanesProvider = pointByFrameBoundigPlanesProvider;
    }
    /// <inheritdoc/>
    public BoundaryPointsByFrame Calculate( IParsedHost frame, IParsedSheat sheat )
    {
      // The corners and midpoints must be set before the provider calls, since each call reads
      // them from result.
      var result = new BoundaryPointsByFrame()
      {
        BLP = sheat.BP.BLP,
        TLP = sheat.BP.TLP,
        TRP = sheat.BP.TRP,
        BRP = sheat.BP.BRP,
        BCP = ( sheat.BP.BLP ).GetMiddlePoint( sheat.BP.BRP ),
        TCP = ( sheat.BP.TLP ).GetMiddlePoint( sheat.BP.TRP ),
      };

      // Each point gets a fresh args object built from the same frame and frame.BP, so the six
      // conversions differ only in the point they pass.
      result.BLPbyFrameBP = _pointByFrameBoundigPlanesProvider.Provide(
        new PointByFrameBoundigPlanesProviderArgs( frame, frame.BP, result.BLP ) );
      result.BRPbyFrameBP = _pointByFrameBoundigPlanesProvider.Provide(
        new PointByFrameBoundigPlanesProviderArgs( frame, frame.BP, result.BRP ) );
      result.BCPbyFrameBP = _pointByFrameBoundigPlanesProvider.Provide(
        new PointByFrameBoundigPlanesProviderArgs( frame, frame.BP, result.BCP ) );

      result.TLPbyFrameBP = _pointByFrameBoundigPlanesProvider.Provide(
        new PointByFrameBoundigPlanesProviderArgs( frame, frame.BP, result.TLP ) );
      result.TRPbyFrameBP = _pointByFrameBoundigPlanesProvider.Provide(
        new PointByFrameBoundigPlanesProviderArgs( frame, frame.BP, result.TRP ) );
      result.TCPbyFrameBP = _pointByFrameBoundigPlanesProvider.Provide(
        new PointByFrameBoundigPlanesProviderArgs( frame, frame.BP, result.TCP ) );

      return result;
    }
  }
}
