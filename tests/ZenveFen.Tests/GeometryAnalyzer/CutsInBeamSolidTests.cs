using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Tests.GeometryAnalyzer
{
    /// <summary>
    /// Beams whose own solid is cut (a profile in the XZ plane swept 2 along Y, from y -1): the
    /// cuts are read from the beam's faces, as the layered frame analysis reads them.
    /// </summary>
    public class CutsInBeamSolidTests
    {
        private readonly DocumentContainer _docH;

        public CutsInBeamSolidTests()
        {
            _docH = new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(new Document()) });
        }

        private static XYZ P(double x, double z) => new XYZ(x, -1, z);

        private static ParsedBeam Beam(BoundingPlanes bp, params XYZ[] profile)
        {
            var beam = new FamilyInstance(new FamilySymbol(new Family { Name = "Timber" }));
            beam.SetGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>
            {
                CurveLoop.Create(profile.Select((p, i) => (Curve)Line.CreateBound(p, profile[(i + 1) % profile.Length])).ToList())
            }, XYZ.BasisY, 2));
            return new ParsedBeam(beam, bp, BeamParserOnlyBoundigPlanes.CollectFaces(beam, Transform.Identity));
        }

        // The planes of the box from x 0 to length, y -1 to 1 and z -1.5 to 1.5.
        private static BoundingPlanes Box(double length) => new BoundingPlanes
        {
            Left = Plane.CreateByNormalAndOrigin(-XYZ.BasisX, XYZ.Zero),
            Right = Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(length, 0, 0)),
            Top = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, 1.5)),
            Bottom = Plane.CreateByNormalAndOrigin(-XYZ.BasisZ, new XYZ(0, 0, -1.5)),
            Front = Plane.CreateByNormalAndOrigin(XYZ.BasisY, new XYZ(0, 1, 0)),
            Back = Plane.CreateByNormalAndOrigin(-XYZ.BasisY, new XYZ(0, -1, 0))
        };

        [Fact]
        public void NotchesInTheTopAndBottomAtOnePlaceAreLapsMadeAsOneLogHouseJoint()
        {
            // A lap 0.5 deep in the top and one 1 deep in the bottom, both from x 4 to 6, and a lap
            // 0.5 deep in the top from x 8 to 9.
            ParsedBeam beam = Beam(Box(10),
                P(0, -1.5), P(4, -1.5), P(4, -0.5), P(6, -0.5), P(6, -1.5), P(10, -1.5), P(10, 1.5),
                P(9, 1.5), P(9, 1), P(8, 1), P(8, 1.5), P(6, 1.5), P(6, 1), P(4, 1), P(4, 1.5), P(0, 1.5));

            List<CutInfo> possible = new CutsPrecollector(_docH).CollectPossibleCuts(beam, beam.Faces);

            // Each notch is one possible cut of its two walls and its seat; each square end, one of its face.
            Assert.Equal(new[] { 1, 1, 3, 3, 3 }, possible.Select(c => c.AllFaces.Count).OrderBy(n => n));
            beam.InitialCutouts = possible;
            List<SeatCut> laps = BTLXCutsParser.CreateBTLXCutsParser(_docH, CncType.Btlx).AnalyzeElementForCuts(beam)
                .Where(c => c.Type != CutType.Cut).Select(c => Assert.IsType<SeatCut>(c)).OrderBy(l => l.DistanceFromStart1).ThenBy(l => l.Position).ToList();
            Assert.Equal(new[] { CutPosition.Top, CutPosition.Bottom, CutPosition.Top }, laps.Select(l => l.Position).ToArray());
            Assert.Equal(new[] { 0.5, 1, 0.5 }, laps.Select(l => System.Math.Round(l.CutDepth, 9)).ToArray());
            Assert.Equal(new[] { 4.0, 4, 8 }, laps.Select(l => System.Math.Round(l.DistanceFromStart1, 9)).ToArray());

            // The laps at x 4, given bottom first: the top is the reference side, the bottom across it.
            var joint = new BlockHouseHalfLapBTL(new List<SeatCut> { laps[1], laps[0] });
            Assert.Equal(CutType.BlockHouseHalfLap, joint.Type);
            Assert.Equal(CutPosition.Top, joint.Position);
            Assert.Same(laps[0], joint.Lap1);
            Assert.Same(laps[1], joint.Lap2);
            Assert.Null(joint.Lap3);
            Assert.Null(joint.Lap4);
            Assert.Equal(4, joint.DistanceFromStart1, 9);
        }

        [Fact]
        public void ABeamThatEndsInATenonRunsToTheTenonsTip()
        {
            // The beam's end from x 9 to 10 is a tenon between z -0.5 and 0.5; its planes were
            // taken with the right end at the shoulders, and distances are measured from there.
            ParsedBeam beam = Beam(Box(9),
                P(0, -1.5), P(9, -1.5), P(9, -0.5), P(10, -0.5), P(10, 0.5), P(9, 0.5), P(9, 1.5), P(0, 1.5));
            BoundingPlanes.SetStartPlaneAsRight(beam.BP);

            BoundingPlanes corrected = TenonByMortiseDetailCutParser.CorrectLeftRightBoundingPlanes(beam);

            Assert.Equal(10, corrected.Right.Origin.X, 9);
            Assert.Equal(0, corrected.Left.Origin.X, 9);
            Assert.Same(corrected.Right, corrected.StartPlaneForDistance);
            Assert.Same(beam.BP.Top, corrected.Top);
        }
    }
}
