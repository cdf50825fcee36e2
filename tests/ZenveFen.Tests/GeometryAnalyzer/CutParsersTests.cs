/*
 * Builds one timber beam in a Document created in the test, cuts it with extruded solids of named
 * families or with vertical cylinders, and parses it with the Hundegger beam parser. Each
 * machine's cut parser (Hundegger, BTLX, WUP, or Hundegger under the CLT machine type) then turns
 * the cut data into typed cuts, whose kind, face and measures are checked. xUnit makes a new
 * instance per test, so the document and beam are rebuilt each time. Later tests call the helpers
 * that rework a beam's cuts: tenon clean-up, grouping of along-side cuts, and the start plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Tests.GeometryAnalyzer
{
    /// <summary>
    /// A beam from x 0 to 10, 2 wide (y -1..1) and 3 high (z -1.5..1.5), cut by the solids of
    /// other elements; the beam parser reads the cuts, and the machines' cut parsers make them out.
    /// </summary>
    public class CutParsersTests
    {
        private readonly Document _document = new Document();
        private readonly DocumentContainer _docH;
        private readonly FamilyInstance _beam;

        public CutParsersTests()
        {
            // The container wraps an application whose active document is the test's document, for
            // parsers that take the container.
            _docH = new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(_document) });
            var symbol = new FamilySymbol(new Family { Name = "Timber" });
            _document.AddElement(symbol);
            // The box's Y 2 and Z 3 match the width and height in the summary, and the 10-long
            // location line on X gives the length.
            _beam = new FamilyInstance(symbol) { BoxSize = new XYZ(0, 2, 3), Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) };
            _document.AddElement(_beam);
        }

        // An element of the family whose solids are the profiles (lines through the points, in the
        // plane square to the direction) swept along the direction, cutting the beam.
        private void Cut(string familyName, XYZ direction, double distance, params XYZ[][] profiles)
        {
            var cutting = new FamilyInstance(new FamilySymbol(new Family { Name = familyName }));
            // Each profile is closed by joining every point to the next, with the modulo taking
            // the last back to the first. Each loop is extruded by the distance into its own solid
            // of the one cutting element.
            cutting.SetGeometry(profiles.Select(points => (GeometryObject)GeometryCreationUtilities.CreateExtrusionGeometry(
                new List<CurveLoop> { CurveLoop.Create(points.Select((p, i) => (Curve)Line.CreateBound(p, points[(i + 1) % points.Length])).ToList()) },
                direction, distance)).ToArray());
            _document.AddElement(cutting);
            using (var transaction = new Transaction(_document, "cut"))
            {
                transaction.Start();
                // The cut is added in a transaction because Revit allows document changes only
                // within one. The beam parser then finds the cut between the beam and this
                // element.
                SolidSolidCutUtils.AddCutBetweenSolids(_document, _beam, cutting);
                transaction.Commit();
            }
        }

        // A cylinder of the radius about the vertical line through the point, from z -2 to 2.
        private void Drill(double x, double y, double radius)
        {
            var drill = new FamilyInstance(new FamilySymbol(new Family { Name = "Drilling" }));
            // The centre sits at z -2 and the extrusion runs 4 up, so the cylinder spans z -2 to
            // 2, past the beam's top and bottom at ±1.5.
            XYZ centre = new XYZ(x, y, -2);
            // The circle is built from two half arcs, 0 to π and π to 2π, in the XY plane.
            var circle = CurveLoop.Create(new List<Curve>
            {
                Arc.Create(centre, radius, 0, Math.PI, XYZ.BasisX, XYZ.BasisY),
                Arc.Create(centre, radius, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY)
            });
            drill.SetGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { circle }, XYZ.BasisZ, 4));
            _document.AddElement(drill);
            using (var transaction = new Transaction(_document, "drill"))
            {
                transaction.Start();
                SolidSolidCutUtils.AddCutBetweenSolids(_document, _beam, drill);
                transaction.Commit();
            }
        }

        // The beam parsed with the cuts made in it, and those cuts as the machine's parser makes them out.
        private List<ICut> Parse(IChainedCutsParser parser, out IParsedBeamWithCuts parsed)
        {
            // The beam is parsed in world coordinates through the identity transform.
            parsed = new BeamParserForCutsHundegerProvider(_docH).Provide().Parse(_beam, Transform.Identity);
            // The machine parser is given only the parsed beam, so the cut data is copied onto it
            // first.
            parsed.ParsedBeam.InitialCutouts = parsed.Cuts.Select(c => c.CutData).ToList();
            return parser.AnalyzeElementForCuts(parsed.ParsedBeam);
        }

        private static XYZ P(double x, double y, double z) => new XYZ(x, y, z);

        [Fact]
        public void DrilledHoleIsADrillingEnteredFromTheTopAsDeepAsTheBeam()
        {
            // A hole of radius 0.25 at x 4, y 0.2 runs through the whole height.
            Drill(4, 0.2, 0.25);

            List<ICut> cuts = Parse(HundeggerCutsParser.CreateHundeggerCutsParser(_docH, CncType.Hundegger), out _);

            DrillCut drill = Assert.IsType<DrillCut>(Assert.Single(cuts));
            Assert.Equal(CutType.Drilling, drill.Type);
            Assert.Equal(CutPosition.Top, drill.Position);
            Assert.Equal(1, CutParsingHelperUtils.GetRederenceSide(drill.Position));
            // Worked: the diameter is 2 × 0.25, the depth is the beam height 3, and the insertion
            // point lies on the top face at z 1.5.
            Assert.Equal(0.5, drill.Diameter, 9);
            Assert.Equal(3, drill.Depth, 9);
            Assert.Equal(4, drill.DistanceFromStart1, 9);
            Assert.True(drill.InsertionPoint.IsAlmostEqualTo(P(4, 0.2, 1.5)));
            // Across the top from its left side, the back (y -1).
            Assert.Equal(1.2, drill.CrossMeas1, 9);
            // Angle and bevel are both π/2, as the hole is square to the top.
            Assert.Equal(Math.PI / 2, drill.Angle, 9);
            Assert.Equal(Math.PI / 2, drill.Bevel, 9);
        }

        [Fact]
        public void TenonDetailAtTheEndIsATenonBetweenItsCheeksFromItsShoulder()
        {
            // The detail takes away the wood above z 0.5 and below z -0.5 from x 9 to the end.
            Cut("Tenon 60", XYZ.BasisY, 6,
                new[] { P(9, -3, 0.5), P(11, -3, 0.5), P(11, -3, 2), P(9, -3, 2) },
                new[] { P(9, -3, -2), P(11, -3, -2), P(11, -3, -0.5), P(9, -3, -0.5) });

            // The two solids run 6 along Y from y -3, so they cover the whole width, and the tenon
            // left is x 9 to 10, z -0.5 to 0.5.
            List<ICut> cuts = Parse(HundeggerCutsParser.CreateHundeggerCutsParser(_docH, CncType.Hundegger), out _);

            Tenon tenon = Assert.IsType<Tenon>(Assert.Single(cuts));
            Assert.Equal(CutType.Tenon, tenon.Type);
            Assert.Equal(VectorDirection.Right, tenon.Orientation);
            Assert.Equal(CutPosition.Top, tenon.Position);
            Assert.Equal(9, tenon.DistanceFromStart1, 9);
            // Length 1 runs from x 9 to the beam end at 10, and width 2 is the full width from y
            // -1 to 1.
            Assert.Equal(1, tenon.Length, 9);
            Assert.Equal(2, tenon.Width, 9);
            Assert.Equal(1, tenon.Depth, 9);
            Assert.Equal(1, tenon.StartDepth, 9);
            Assert.Equal(TenonShape.Rectangular, tenon.Shape);
        }

        [Fact]
        public void TenonIsMeasuredAcrossTheTopFromItsLeftSideAsDrillingsAndHousingsAre()
        {
            // The detail leaves the tenon between y -0.8 and 0.5 (the left side of the top, the back, at y -1), the whole height, from x 9 to the end.
            Cut("Tenon 60", XYZ.BasisZ, 4,
                new[] { P(9, 0.5, -2), P(11, 0.5, -2), P(11, 2, -2), P(9, 2, -2) },
                new[] { P(9, -2, -2), P(11, -2, -2), P(11, -0.8, -2), P(9, -0.8, -2) });

            // The solids are extruded 4 up from z -2, so they cover the whole height and leave
            // wood only between y -0.8 and 0.5.
            Tenon tenon = Assert.IsType<Tenon>(Assert.Single(Parse(HundeggerCutsParser.CreateHundeggerCutsParser(_docH, CncType.Hundegger), out _)));

            // Worked: width is 0.5 − (−0.8) = 1.3. The offset from the back at y -1 is −0.8 − (−1)
            // = 0.2, for both the cross measure and the distance from the reference side.
            Assert.Equal(1.3, tenon.Width, 9);
            Assert.Equal(0.2, tenon.CrossMeas, 9);
            Assert.Equal(0.2, tenon.DistanceFromReferenceSide, 9);
        }

        [Fact]
        public void NotchOfTwoSlantingFacesInTheBottomIsABirdsMouth()
        {
            // Two faces from (3.8, -1.5) and (5.3, -1.5) on the bottom meet 1 above it at x 4.6.
            Cut("Rafter seat", XYZ.BasisY, 6, new[] { P(4.6, -3, -0.5), P(6, -3, -2.5), P(3, -3, -2.5) });

            // Worked: the faces run from the apex (4.6, -0.5) down to (3, -2.5) and (6, -2.5). At
            // the bottom, z -1.5, the first is 0.8 left of the apex, x 3.8, and the second 0.7
            // right, x 5.3.
            List<ICut> cuts = Parse(BTLXCutsParser.CreateBTLXCutsParser(_docH, CncType.Btlx), out _);

            BirdMouthSimple birdsMouth = Assert.IsType<BirdMouthSimple>(Assert.Single(cuts));
            Assert.Equal(CutType.BirdsMouth, birdsMouth.Type);
            Assert.Equal(CutPosition.Bottom, birdsMouth.Position);
            Assert.Equal(3.8, birdsMouth.DistanceFromStart1, 9);
            // The depth is −0.5 − (−1.5) = 1. The inclinations are the faces' slopes: 2 up over
            // 1.6 and 2 up over 1.4.
            Assert.Equal(1, birdsMouth.DepthOfConnectionEdgeToCutPositionSide, 9);
            Assert.Equal(Math.Atan2(2, 1.6), birdsMouth.Inclination1, 9);
            Assert.Equal(Math.Atan2(2, 1.4), birdsMouth.Inclination2, 9);
            // The cut width is the beam's full width of 2, since the solid runs 6 along Y.
            Assert.Equal(2, birdsMouth.CutWidth, 9);
        }

        [Fact]
        public void SlantingPlaneThroughTheBeamNearItsStartIsAnEndCutThere()
        {
            // A plane square to the top, at 60 degrees to the axis, through (1, 0).
            XYZ along = P(Math.Cos(Math.PI / 3), Math.Sin(Math.PI / 3), 0), away = P(-Math.Sin(Math.PI / 3), Math.Cos(Math.PI / 3), 0);
            // The profile is a rectangle 6 long along the plane and 3 deep toward away, which
            // points to lower x. It therefore takes away the wood before the plane at the beam's
            // start.
            XYZ o = P(1, 0, -2);
            Cut("Saw", XYZ.BasisZ, 4, new[] { o - along * 3, o + along * 3, o + along * 3 + away * 3, o - along * 3 + away * 3 });

            // The same cut is parsed under two machines to compare how each names it.
            List<ICut> btlx = Parse(BTLXCutsParser.CreateBTLXCutsParser(_docH, CncType.Btlx), out _);
            List<ICut> hundegger = Parse(HundeggerCutsParser.CreateHundeggerCutsParser(_docH, CncType.Hundegger), out _);

            MachineOperation cut = Assert.IsType<MachineOperation>(Assert.Single(btlx));
            Assert.Equal(CutType.Cut, cut.Type);
            Assert.Equal(CutPosition.Left, cut.Position);
            // BTLX reports a cut on the left face 1 from the start, at the plane's 60 degrees,
            // square to the face.
            Assert.Equal(1, cut.DistanceFromStart1, 9);
            Assert.Equal(Math.PI / 3, cut.Angle, 9);
            Assert.Equal(Math.PI / 2, cut.Bevel, 9);
            // Hundegger reports the same geometry as a clean cut of the start.
            MachineOperation clean = Assert.IsType<MachineOperation>(Assert.Single(hundegger));
            Assert.Equal(CutType.CleanCut, clean.Type);
            Assert.Equal(CutPosition.StartCut, clean.Position);
        }

        [Fact]
        public void BoxCutsAreHolesLapsAndHousingsByTheSidesTheyReach()
        {
            // Through from top to bottom; across the whole width of the top; into the front only.
            Cut("Opening", XYZ.BasisZ, 4, new[] { P(1, -0.5, -2), P(2, -0.5, -2), P(2, 0.5, -2), P(1, 0.5, -2) });
            // The lap takes the top 0.5, from z 1 to 1.5, across the whole width from x 4 to 5.
            // The housing reaches from y 0.6 into the front face at y 1, between z -0.5 and 0.5.
            Cut("Lap", XYZ.BasisY, 4, new[] { P(4, -2, 1), P(5, -2, 1), P(5, -2, 2), P(4, -2, 2) });
            Cut("Housing", XYZ.BasisZ, 1, new[] { P(7, 0.6, -0.5), P(8.5, 0.6, -0.5), P(8.5, 2, -0.5), P(7, 2, -0.5) });

            // Sorting by distance from the start gives hole (x 1), lap (x 4), housing (x 7).
            List<ICut> cuts = Parse(HundeggerCutsParser.CreateHundeggerCutsParser(_docH, CncType.Hundegger), out _).OrderBy(c => c.DistanceFromStart1).ToList();

            Assert.Equal(3, cuts.Count);
            RectHoleCut hole = Assert.IsType<RectHoleCut>(cuts[0]);
            Assert.Equal(CutType.RectangleHole, hole.Type);
            Assert.Equal(CutPosition.Top, hole.Position);
            Assert.Equal(3, hole.CutDepth, 9);
            Assert.Equal(1, hole.CutLenght, 9);
            Assert.Equal(1, hole.CutWidth, 9);
            // The hole's edge at y -0.5 lies 0.5 from the back at y -1.
            Assert.Equal(0.5, hole.DistanceFromReferenceSide, 9);
            SeatCut lap = Assert.IsType<SeatCut>(cuts[1]);
            Assert.Equal(CutType.SeatCut, lap.Type);
            Assert.Equal(CutPosition.Top, lap.Position);
            Assert.Equal(4, lap.DistanceFromStart1, 9);
            Assert.Equal(0.5, lap.CutDepth, 9);
            Assert.Equal(2, lap.CutWidth, 9);
            HousingCut housing = Assert.IsType<HousingCut>(cuts[2]);
            Assert.Equal(CutType.Morase, housing.Type);
            Assert.Equal(CutPosition.Front, housing.Position);
            Assert.Equal(2, CutParsingHelperUtils.GetRederenceSide(housing.Position));
            // Worked: the housing's depth is 1 − 0.6, its length 8.5 − 7, and its width the 1
            // between z -0.5 and 0.5.
            Assert.Equal(0.4, housing.CutDepth, 9);
            Assert.Equal(1.5, housing.CutLenght, 9);
            Assert.Equal(1, housing.CutWidth, 9);
        }

        [Fact]
        public void WupNamesTheEndsAndSidesOfItsCutsAndMillsHousingsAsRectangles()
        {
            Cut("Housing", XYZ.BasisZ, 1, new[] { P(7, 0.6, -0.5), P(8.5, 0.6, -0.5), P(8.5, 2, -0.5), P(7, 2, -0.5) });
            Cut("Saw", XYZ.BasisY, 4, new[] { P(9.5, -2, -2), P(11, -2, -2), P(11, -2, 2), P(9.5, -2, 2) });

            // WUP reports the housing as a rectangular milling, and names sides and ends with its
            // own position codes.
            List<ICut> cuts = Parse(WupCutsParser.CreateWupCutsParser(_docH), out _).OrderBy(c => c.DistanceFromStart1).ToList();

            RectHoleCut housing = Assert.IsType<RectHoleCut>(cuts[0]);
            Assert.Equal(CutType.Rectangular, housing.Type);
            Assert.Equal(CutPosition.FS, housing.Position);
            MachineOperation end = Assert.IsType<MachineOperation>(cuts[1]);
            Assert.Equal(CutPosition.BackHe1B, end.Position);
        }

        [Fact]
        public void CltMachineNamesItsCutsAsTheBvxExporterReadsThem()
        {
            Drill(4, 0.2, 0.25);
            Cut("Housing", XYZ.BasisZ, 1, new[] { P(7, 0.6, -0.5), P(8.5, 0.6, -0.5), P(8.5, 2, -0.5), P(7, 2, -0.5) });

            // Under CncType.CltMachine, the Hundegger parser gives the same drilling and housing
            // other types and position codes.
            List<ICut> cuts = Parse(HundeggerCutsParser.CreateHundeggerCutsParser(_docH, CncType.CltMachine), out _).OrderBy(c => c.DistanceFromStart1).ToList();

            Assert.Equal(CutType.Drill, Assert.IsType<DrillCut>(cuts[0]).Type);
            Assert.Equal(CutPosition.R, cuts[0].Position);
            Assert.Equal(CutType.UnknownHolePocket, Assert.IsType<HousingCut>(cuts[1]).Type);
            Assert.Equal(CutPosition.F, cuts[1].Position);
        }

        [Fact]
        public void TenonReplacesTheEndCutsWithinItsLengthAtItsEnd()
        {
            Cut("Tenon", XYZ.BasisY, 6,
                new[] { P(9, -3, 0.5), P(11, -3, 0.5), P(11, -3, 2), P(9, -3, 2) },
                new[] { P(9, -3, -2), P(11, -3, -2), P(11, -3, -0.5), P(9, -3, -0.5) });
            // End cuts at x 9.5, within the tenon, and at 8.5, beyond it; a cut at the start.
            Cut("Saw", XYZ.BasisY, 4, new[] { P(9.5, -2, -2), P(11, -2, -2), P(11, -2, 2), P(9.5, -2, 2) });
            // The end cut from x 9.5 lies within the tenon, the one from 8.5 does not, and the cut
            // up to x 0.5 is at the start.
            Cut("Saw", XYZ.BasisY, 4, new[] { P(8.5, -2, -2), P(11, -2, -2), P(11, -2, 2), P(8.5, -2, 2) });
            Cut("Saw", XYZ.BasisY, 4, new[] { P(-1, -2, -2), P(0.5, -2, -2), P(0.5, -2, 2), P(-1, -2, 2) });
            List<ICut> cuts = Parse(HundeggerCutsParser.CreateHundeggerCutsParser(_docH, CncType.Hundegger), out IParsedBeamWithCuts parsed);
            // The machine cuts are wrapped with the parsed beam because the helper reads and
            // changes beam.Cuts.
            var beam = new ParsedBeamWithCuts { ParsedBeam = parsed.ParsedBeam, Cuts = cuts };
            // The flags start false; the helper sets the one for each beam end that carries a
            // tenon.
            bool tenonOnStart = false, tenonOnEnd = false;

            CutParsingHelperUtils.RemoveCleanCutsWhitchInterferenceWithTenons(beam, ref tenonOnStart, ref tenonOnEnd);

            Assert.False(tenonOnStart);
            Assert.True(tenonOnEnd);
            // The end cut from 9.5 is dropped, leaving the tenon, the start clean cut, and the end
            // clean cut at 8.5.
            Assert.Equal(3, beam.Cuts.Count);
            Assert.Contains(beam.Cuts, c => c is Tenon);
            Assert.Contains(beam.Cuts, c => c.Type == CutType.CleanCut && c.Position == CutPosition.StartCut);
            Assert.Contains(beam.Cuts, c => c.Type == CutType.CleanCut && c.Position == CutPosition.EndCut && Math.Abs(c.DistanceFromStart1 - 8.5) < 1e-9);
        }

        [Fact]
        public void DistancesAreMeasuredFromTheStartPlaneThatTheMachineSets()
        {
            Drill(4, 0.2, 0.25);
            IParsedBeamWithCuts parsed = new BeamParserForCutsHundegerProvider(_docH).Provide().Parse(_beam, Transform.Identity);
            parsed.ParsedBeam.InitialCutouts = parsed.Cuts.Select(c => c.CutData).ToList();
            // The start plane is moved to the other end before the machine parser runs.
            BoundingPlanes.SetStartPlaneAsRight(parsed.ParsedBeam.BP);

            var drill = (DrillCut)HundeggerCutsParser.CreateHundeggerCutsParser(_docH, CncType.Hundegger).AnalyzeElementForCuts(parsed.ParsedBeam).Single();

            // Worked: with the start at x 10, the drilling at x 4 lies 10 − 4 = 6 from it.
            Assert.Equal(6, drill.DistanceFromStart1, 9);
        }

        [Fact]
        public void HipAndRidgeCutsOnBothSidesOfTheSameStretchAreMadeAsOne()
        {
            MachineOperation Along(PositionSide side, double from) =>
                new MachineOperation { Type = CutType.HipAndRidge, CutFaceSide = side, DistanceFromStart1 = from, CutLenght = 4 };
            // left runs 0 to 4 and right 1 to 5 on opposite sides, overlapping from 1 to 4. later
            // runs 5 to 9 and shares no stretch with left.
            MachineOperation left = Along(PositionSide.Left, 0), right = Along(PositionSide.Right, 1), later = Along(PositionSide.Right, 5);
            var beam = new ParsedBeamWithCuts { Cuts = new List<ICut> { left, right, later } };

            ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers.AlongSideCutParser.GroupAlongSideCuts(beam);

            // right is folded into left's CombinedCut and dropped from the list. later stays on
            // its own, and the list keeps its order.
            Assert.Equal(new ICut[] { left, later }, beam.Cuts);
            Assert.Same(right, left.CombinedCut);
            Assert.Null(later.CombinedCut);
        }

        [Fact]
        public void BeamParser_NamesTheSawSidesByTheFrame_AndTurnsThemHalfRound()
        {
            // The frame's normal is +Y, left to right +X, bottom to top +Z.
            var frame = new FrameVectorBase { Normal = XYZ.BasisY, LeftToRight = XYZ.BasisX, BottomToTop = XYZ.BasisZ };
            BeamParser Parser(IPositionVectorsByFrameAdjuster adjuster) => new BeamParser(adjuster)
            {
                PositionVectorsCalculatorProvider = new PositionVectorsCalculatorProviderFactory().Provide(),
                SolidsExtractor = new JoinedSolidExtractor(),
                BeamFacesCollector = new FaceInfoCollectorWithJoinedFacesCollector(),
                BoundaryPlanesParser = new BoundingPlanesParser(),
                BoundaryFacesParserProvider = new BoundingFacesParserProviderFactory(_docH).Provide(),
                FrameVectors = frame
            };

            // With the right adjuster, the fence side faces the frame normal +Y and the top faces
            // up.
            IParsedBeam parsed = Parser(new BeamPositionVectorsByFrameRightAdjuster()).Parse(_beam, Transform.Identity);
            Assert.True(parsed.BP.FenceSide.Normal.IsAlmostEqualTo(XYZ.BasisY));
            Assert.True(parsed.BP.TopSide.Normal.IsAlmostEqualTo(XYZ.BasisZ));
            Assert.Equal(10, parsed.L_by_Solids, 6);
            Assert.Equal(3, parsed.W_by_Solids, 6);
            Assert.Single(parsed.BF.GetFacesByPosition(CutPosition.Left));
            // BpByElementPv, taken from the element's own position vectors, has its fence side
            // facing -Z, unlike the frame-based one.
            Assert.True(parsed.BpByElementPv.FenceSide.Normal.IsAlmostEqualTo(XYZ.BasisZ.Negate()));

            // The rotated adjuster turns the sides half round, so the fence faces -Y and the table
            // faces +Z.
            IParsedBeam turned = Parser(new BeamPositionVectorsByFrameRightAdjusterRotated180()).Parse(_beam, Transform.Identity);
            Assert.True(turned.BP.FenceSide.Normal.IsAlmostEqualTo(XYZ.BasisY.Negate()));
            Assert.True(turned.BP.TableSide.Normal.IsAlmostEqualTo(XYZ.BasisZ));
        }
    }
}
