/*
 * Checks the roof girder providers on two parallel rafters. GirderPlaneDatumProvider derives the
 * common plane and slope, RidgeBoundaryProvider the ridge limits, FromToBeamCorectionProvider a
 * fixed order of the side beams, and GirderLocationCalculationProvider the girder line. Each
 * provider takes a DocumentContainer and the results of the earlier steps: the datum comes first,
 * then the boundary and the order. GirderInsertionData carries all of these into the location
 * step. The rafters rise along X at 30 degrees and lie 4 apart in Y, so every expected value is a
 * short trigonometric result.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderLocation;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;

namespace ZenveFen.Tests.FramingExtensions4D.Roof
{
    public class GirderDatumTests
    {
        /// <summary>
        /// π/6 is 30 degrees, so its cosine is about 0.866 and its sine is 0.5.
        /// </summary>
        private static readonly double Slope = Math.PI / 6;

        /// <summary>
        /// Each test builds its own container over a new document in a new UI application.
        /// </summary>
        private static DocumentContainer NewDocH() =>
            new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(new Document()) });

        // Two parallel rafters 10 long at 30 degrees, 4 apart, rising along X.
        private static GirderSideBeam Rafter(double y) => new GirderSideBeam
        {
            LC = Line.CreateBound(new XYZ(0, y, 0), new XYZ(10 * Math.Cos(Slope), y, 10 * Math.Sin(Slope)))
        };

        [Fact]
        public void TwoSlopedRafters_GiveTheirCommonPlane_ItsSlope_AndTheRidgeLimits()
        {
            var docH = NewDocH();
            var sides = new GirderSideBeams { FromBeam = Rafter(0), ToBeam = Rafter(4) };

            PlaneDatum datum = new GirderPlaneDatumProvider(docH).Provide(sides);

            Assert.NotNull(datum);
            // The plane slope must equal the rafter pitch to 6 decimal places.
            Assert.Equal(Slope, datum.SlopeAngle, 6);
            // BottomToTop is the unit rafter direction, about (0.866, 0, 0.5). The normal is that
            // direction turned 90 degrees upward in the XZ plane, about (-0.5, 0, 0.866).
            Assert.True(datum.FV.BottomToTop.IsAlmostEqualTo(new XYZ(Math.Cos(Slope), 0, Math.Sin(Slope))));
            Assert.True(datum.FV.Normal.IsAlmostEqualTo(new XYZ(-Math.Sin(Slope), 0, Math.Cos(Slope))));
            // LeftToRight must be level and square to the slope direction, so it runs along the
            // ridge.
            Assert.Equal(0, datum.FV.LeftToRight.Z, 9);
            Assert.Equal(0, datum.FV.LeftToRight.DotProduct(datum.FV.BottomToTop), 9);

            RidgeBoundary boundary = new RidgeBoundaryProvider(docH).Provide(Tuple.Create(sides, datum));

            // The rafter tops are 10 × sin 30° = 5 above their bases at z 0, so the elevation and
            // the maximum vertical distance are both 5.
            Assert.Equal(5, boundary.Elevation, 6);
            Assert.Equal(5, boundary.MaxVerticalDistFromTop, 6);
            // The horizontal reach from the bottom end to the ridge is 10 × cos 30°, about 8.660.
            Assert.Equal(10 * Math.Cos(Slope), boundary.MaxHorizontalDistFromEnd, 6);
        }

        [Fact]
        public void SideBeams_AreOrderedTheSameWayWhicheverWasPickedFirst()
        {
            var docH = NewDocH();
            GirderSideBeam left = Rafter(0), right = Rafter(4);
            PlaneDatum datum = new GirderPlaneDatumProvider(docH).Provide(new GirderSideBeams { FromBeam = left, ToBeam = right });
            var corrector = new FromToBeamCorectionProvider(docH);

            GirderSideBeams asPicked = corrector.Provide(Tuple.Create(new GirderSideBeams { FromBeam = left, ToBeam = right }, datum));
            GirderSideBeams swapped = corrector.Provide(Tuple.Create(new GirderSideBeams { FromBeam = right, ToBeam = left }, datum));

            // Swapping the picked order must give back the same objects in the same slots.
            Assert.Same(asPicked.FromBeam, swapped.FromBeam);
            Assert.Same(asPicked.ToBeam, swapped.ToBeam);
            // The two slots must hold different rafters, so the order cannot collapse both sides
            // onto one beam.
            Assert.NotSame(asPicked.FromBeam, asPicked.ToBeam);
        }

        [Fact]
        public void AGirder_SpansTheRafters_ADistanceBelowTheRidgeTop_OrBackFromItsEnd()
        {
            var docH = NewDocH();
            var sides = new GirderSideBeams { FromBeam = Rafter(0), ToBeam = Rafter(4) };
            PlaneDatum datum = new GirderPlaneDatumProvider(docH).Provide(sides);
            // Both distances are set, and Position decides which one is used. This lets the test
            // switch mode without rebuilding the data.
            var data = new GirderInsertionData
            {
                SideBeams = sides, Datum = datum, RidgeBoundary = new RidgeBoundaryProvider(docH).Provide(Tuple.Create(sides, datum)),
                Position = PositionBy.VerticalDistanceFromTopRidge, VerticalDistanceFromTopRidge = 1, HorizontalDistanceFromTopRidge = 2
            };
            var provider = new GirderLocationCalculationProvider(docH);

            Curve below = provider.Provide(data).LC;
            data.Position = PositionBy.HorizontalDistanceFromTopRidge;
            Curve back = provider.Provide(data).LC;

            // 1 below the ridge top (5 high) the rafters stand 4 high, 4 / tan 30° along.
            Assert.True(below.GetEndPoint(0).IsAlmostEqualTo(new XYZ(4 * Math.Sqrt(3), 0, 4)));
            // The other end sits on the rafter at y 4 at the same x and z, so the girder runs
            // level and square across the rafters. 4√3 is about 6.928.
            Assert.True(below.GetEndPoint(1).IsAlmostEqualTo(new XYZ(4 * Math.Sqrt(3), 4, 4)));
            // Two back horizontally from the ridge reach: 8.660 − 2 = 6.660. The rafter height
            // there is 6.660 × tan 30°, about 3.845.
            double x = 10 * Math.Cos(Slope) - 2;
            Assert.True(back.GetEndPoint(0).IsAlmostEqualTo(new XYZ(x, 0, x * Math.Tan(Slope))));
            Assert.True(back.GetEndPoint(1).IsAlmostEqualTo(new XYZ(x, 4, x * Math.Tan(Slope))));
        }
    }
}
