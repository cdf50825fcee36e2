using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// Parses a beam from its solids: its position vectors (Left and Right along its location line,
    /// its saw sides from the calculator, turned to the frame by the adjuster) name its sides, so
    /// that Back is the table side, Front the top side, Bottom the fence side and Top the one
    /// opposite; its bounding planes are the outermost faces towards them, and its bounding faces
    /// the faces on those planes. BpByElementPv holds the planes as the unadjusted vectors name
    /// them. Null for an element without a location line or a face on every side.
    /// </summary>
    public class BeamParser : IBeamParserBase
    {
        private readonly IPositionVectorsByFrameAdjuster _adjuster;

        public BeamParser(IPositionVectorsByFrameAdjuster adjuster)
        {
            _adjuster = adjuster ?? new PositionVectorsAdjusterEmpty();
        }

        public IValueProvider<Element, IPositionVectorsCalculator> PositionVectorsCalculatorProvider { get; set; }

        public JoinedSolidExtractor SolidsExtractor { get; set; }

        public FaceInfoCollectorWithJoinedFacesCollector BeamFacesCollector { get; set; }

        public BoundingPlanesParser BoundaryPlanesParser { get; set; }

        public IValueProvider<Element, BoundingFacesParser> BoundaryFacesParserProvider { get; set; }

        public BoundingPlanes FrameBP { get; set; }

        public FrameVectorBase FrameVectors { get; set; }

        public virtual IParsedBeam Parse(Element e, Transform transform)
        {
            transform = transform ?? Transform.Identity;
            Curve line = (e?.Location as LocationCurve)?.Curve;
            PositionVectors pv = PositionVectorsCalculatorProvider?.Provide(e)?.Calculate(e, transform);
            if (line == null || pv == null)
            {
                return null;
            }
            XYZ axis = transform.OfVector(line.GetEndPoint(1) - line.GetEndPoint(0)).Normalize();
            PositionVectors elementPv = NameSides(pv.Clone(), axis);
            PositionVectors adjusted = _adjuster.Provide(new PositionVectorsByFrameAdjusterArgs(FrameVectors, FrameBP, e, pv.Clone())) ?? pv;
            adjusted = NameSides(adjusted.Clone(), axis);

            var faces = BeamFacesCollector.Collect(SolidsExtractor.Extract(e), transform);
            BoundingPlanes bp = BoundaryPlanesParser.Parse(faces, adjusted);
            if (bp == null || !bp.NotEmpty)
            {
                return null;
            }
            return new ParsedBeam(e, bp, faces)
            {
                PV = adjusted,
                BpByElementPv = BoundaryPlanesParser.Parse(faces, elementPv),
                BF = BoundaryFacesParserProvider?.Provide(e)?.Parse(faces, bp)
            };
        }

        // The sides named by the saw sides, and the ends by the axis.
        private static PositionVectors NameSides(PositionVectors pv, XYZ axis)
        {
            pv.Right = axis;
            pv.Left = axis.Negate();
            pv.Back = pv.TableSide;
            pv.Front = pv.TopSide;
            pv.Bottom = pv.FenceSide;
            pv.Top = pv.FenceSideOp;
            return pv;
        }
    }
}
