using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers
{
    /// <summary>
    /// Parses a part as a sheet of the frame: its sides named by the frame's position vectors
    /// (placed by the transform, when there is one), its bounding planes the box round its faces
    /// square to them, its profile contour the loop of its largest face towards Front (moved onto
    /// the layer's exterior plane when the contour is trimmed), and, when asked, its cuts. Null
    /// for no part, no vectors or no face towards Front.
    /// </summary>
    public class PartParser : IPartParser
    {
        private readonly Action<BoundingPlanes> _setStartPlane;
        private readonly ICutsPrecollector _cutsPrecollector;
        private readonly ChainedCutsParser _cutsParser;
        private readonly IPositionVectorsAppliedTransformCalculator _transformCalculator;

        public PartParser(Action<BoundingPlanes> setStartPlane, ICutsPrecollector cutsPrecollector, ChainedCutsParser cutsParser,
            IPositionVectorsAppliedTransformCalculator transformCalculator)
        {
            _setStartPlane = setStartPlane;
            _cutsPrecollector = cutsPrecollector;
            _cutsParser = cutsParser;
            _transformCalculator = transformCalculator;
        }

        public IParsedSheat Provide(PartParserArgs args)
        {
            if (args?.Part == null || args.N == null)
            {
                return null;
            }
            Transform transform = _transformCalculator?.Calculate(args.N) ?? Transform.Identity;
            PositionVectors pv = Place(args.N, transform);
            List<FaceInfo> faces = new FaceInfoCollectorWithJoinedFacesCollector().Collect(args.Part.GetSolids(), transform);
            FaceInfo front = faces.Where(f => f.N.IsAlmostEqualTo(pv.Front)).OrderByDescending(f => f.F.Area).FirstOrDefault();
            if (front == null)
            {
                return null;
            }

            List<XYZ> points = faces.SelectMany(f => f.EdgesAllAsCurves).SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
            BoundingPlanes bp = BoundingPlanes.Create(points, FrameVectorBase.Create(pv.Front, pv.Right, pv.Top));
            if (bp == null)
            {
                return null;
            }
            _setStartPlane?.Invoke(bp);

            Plane contourPlane = args.TrimPanelContour && args.PE != null
                ? Plane.CreateByNormalAndOrigin(transform.OfVector(args.PE.Normal), transform.OfPoint(args.PE.Origin))
                : bp.Front;
            var sheat = new ParsedSheat(args.Part)
            {
                BP = bp,
                PV = pv,
                BpByElementPv = bp,
                ProfileContour = ProfileByVectorsAnalyzer.GetProfileByVectors(front.EdgesAllAsCurves, contourPlane, pv, args.TrimPanelContour)
            };
            if (args.AnalysePanelContourForCuts && _cutsPrecollector != null && _cutsParser != null)
            {
                sheat.Cuts = _cutsParser.AnalyzeCuts(sheat, _cutsPrecollector.CollectPossibleCuts(sheat, faces));
            }
            return sheat;
        }

        private static PositionVectors Place(PositionVectors pv, Transform transform)
        {
            XYZ Move(XYZ v) => v == null ? null : transform.OfVector(v);
            return new PositionVectors
            {
                Left = Move(pv.Left), Right = Move(pv.Right), Bottom = Move(pv.Bottom), Top = Move(pv.Top),
                Back = Move(pv.Back), Front = Move(pv.Front),
                TableSide = Move(pv.TableSide), TopSide = Move(pv.TopSide), FenceSide = Move(pv.FenceSide), FenceSideOp = Move(pv.FenceSideOp)
            };
        }
    }
}
