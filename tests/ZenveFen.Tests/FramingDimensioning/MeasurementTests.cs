/*
 * Tests Measurement, a chain of points ordered along one direction, each point holding an element
 * reference, together with the joiners, join strategies, manager and system measure built on it.
 * Along and NewReference are the shared builders; ComparerTests uses them as well. The tests trace
 * how points are projected and de-duplicated, when one chain covers or bounds another, and how
 * chains are merged, stood off totals and stretched to the ends of totals or of a whole system.
 * The join tests also show that joining adds points into the chains it is handed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace ZenveFen.Tests.FramingDimensioning
{
    public class MeasurementTests
    {
        /// <summary>
        /// Shared by every test here and by ComparerTests; each NewReference adds a new element to
        /// it, so no two references ever name the same element.
        /// </summary>
        private static readonly Document Doc = new Document();

        internal static Reference NewReference()
        {
            var element = new Element();
            Doc.AddElement(element);
            return new Reference(element);
        }

        /// <summary>
        /// The second vector is always BasisY, and each point gets a reference of its own, so two
        /// chains from Along never share elements.
        /// </summary>
        internal static Measurement Along(XYZ orderDirection, params XYZ[] points)
        {
            var measurement = new Measurement(orderDirection, XYZ.BasisY);
            foreach (var point in points)
            {
                measurement.Add(point, NewReference());
            }
            return measurement;
        }

        [Fact]
        public void ProjectsPointsOnTheOrderLineAndKeepsTheOuterEnds()
        {
            var duplicate = NewReference();
            // The points lie at y 0, 2 and -3, but the ends land on y 0, so the chain keeps only
            // each point's X.
            var measurement = Along(XYZ.BasisX, new XYZ(2, 0, 0), new XYZ(5, 2, 0), new XYZ(-1, -3, 0));
            // This point falls on x 5, which is already held, so the counts stay 3 and the
            // reference is kept under its element id string as a duplicate.
            measurement.Add(new XYZ(5, 7, 0), duplicate);

            Assert.Equal(3, measurement.TotalSegements);
            Assert.Equal(3, measurement.References.Size);
            Assert.True(measurement.FirstMeasure.IsAlmostEqualTo(new XYZ(-1, 0, 0)));
            Assert.True(measurement.LastMeasure.IsAlmostEqualTo(new XYZ(5, 0, 0)));
            // Length runs from the outer ends, -1 to 5, giving 6.
            Assert.Equal(6, measurement.MeasureLength, 9);
            // Only X is checked, so y 9 still hits the position at x 2.
            Assert.True(measurement.ContainsSegment(new XYZ(2, 9, 0)));
            Assert.Same(duplicate, measurement.DuplicateReferences[duplicate.ElementId.ToString()]);
            Assert.Throws<ArgumentNullException>(() => measurement.Add(XYZ.Zero, null));
        }

        [Fact]
        public void SubsetAndBoundTellWhichChainCoversAnother()
        {
            var whole = Along(XYZ.BasisX, XYZ.Zero, new XYZ(2, 0, 0), new XYZ(4, 0, 0));
            var ends = Along(XYZ.BasisX, XYZ.Zero, new XYZ(4, 0, 0));
            var part = Along(XYZ.BasisX, XYZ.Zero, new XYZ(2, 0, 0));

            // part's positions 0 and 2 are all in whole, but whole's 4 is not in part.
            Assert.True(part.IsSubSetOf(whole));
            Assert.False(whole.IsSubSetOf(part));
            // ends shares whole's outer positions 0 and 4, while part stops at 2.
            Assert.True(ends.IsBound(whole));
            Assert.False(part.IsBound(whole));
        }

        [Fact]
        public void JoinerMergesAllGroupsIntoOneChain()
        {
            var joiner = new MeasurementsJoiner();
            // With no groups added, the joiner returns nothing rather than an empty chain.
            Assert.Empty(joiner.GetJoined());

            var first = Along(XYZ.BasisX, XYZ.Zero, new XYZ(1, 0, 0));
            joiner.AddGroup(new List<Measurement> { first });
            // A single chain comes back as the same instance, not a copy.
            Assert.Same(first, joiner.GetJoined().Single());

            joiner.AddGroup(new List<Measurement> { Along(XYZ.BasisX, new XYZ(1, 3, 0), new XYZ(4, 3, 0)) });
            // The groups at y 0 and y 3 merge into positions 0, 1, 4: three points over a length
            // of 4.
            var chain = joiner.GetJoined().Single();
            Assert.Equal(3, chain.TotalSegements);
            Assert.Equal(4, chain.MeasureLength, 9);
        }

        [Fact]
        public void JoinByDirectionAddsIntoTheMeasurementOnTheDirectionSide()
        {
            var below = Along(XYZ.BasisX, XYZ.Zero, new XYZ(1, 0, 0));
            var above = Along(XYZ.BasisX, new XYZ(2, 5, 0), new XYZ(3, 5, 0));

            // Of the two chains, above (y 5) is the one returned; it gains below's points to reach
            // 0, 1, 2, 3, while below keeps its own two.
            var joined = new MeasureJoinRuleByDirection().Join(below, above);

            Assert.Same(above, joined);
            Assert.Equal(4, above.TotalSegements);
            Assert.Equal(2, below.TotalSegements);
        }

        [Fact]
        public void StandardJoinChainsMeasurementsOnOnePathAndJoinAllMakesOneChain()
        {
            // A fresh set on each call, since joining adds points into the chains it is given.
            Measurement[] Measurements() => new[]
            {
                Along(XYZ.BasisX, XYZ.Zero, new XYZ(2, 0, 0)),
                Along(XYZ.BasisX, new XYZ(4, 0, 3), new XYZ(6, 0, 3)),
                Along(XYZ.BasisX, new XYZ(1, 5, 0), new XYZ(3, 5, 0)),
            };
            var level = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
            var factory = new MeasurementJoinStrategyFactory();

            // Projected onto the level plane, the chains at z 0 and z 3 lie on one line and join
            // to 0, 2, 4, 6 (length 6); the chain at y 5 stays apart with 2.
            var chains = factory.StandardJoinByDetails(new MeasurementDetails { JoinMeasurements = false }, level, false)
                .JoinMeasurements(Measurements(), null).OrderBy(m => m.TotalSegements).ToList();
            Assert.Equal(new[] { 2, 4 }, chains.Select(m => m.TotalSegements));
            Assert.Equal(6, chains[1].MeasureLength, 9);

            // With JoinMeasurements on, all three join into one chain at positions 0, 1, 2, 3, 4,
            // 6.
            var all = factory.StandardJoinByDetails(new MeasurementDetails { JoinMeasurements = true }, level, false)
                .JoinMeasurements(Measurements(), null).Single();
            Assert.Equal(6, all.TotalSegements);
        }

        [Fact]
        public void StandardJoinKeepsOneOfTwoChainsWithTheSameSpacing()
        {
            var level = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
            // Both chains hold 0 and 2 along X, only at different Y, so one of them is dropped.
            var chains = new MeasurementJoinStrategyFactory().StandardJoinByDetails(new MeasurementDetails { JoinMeasurements = false }, level, false)
                .JoinMeasurements(new[] { Along(XYZ.BasisX, XYZ.Zero, new XYZ(2, 0, 0)), Along(XYZ.BasisX, new XYZ(0, 5, 0), new XYZ(2, 5, 0)) }, null);

            Assert.Single(chains);
        }

        [Fact]
        public void MeasurementsPlacedByElementStandOffTheTotalsOnEachSideFromTheFirstOnIt()
        {
            var dimensionType = new DimensionType();
            // A snap distance of 1 sets each step by which chains stand off a total.
            dimensionType.AddParameter(new Parameter(BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST, StorageType.Double, 1.0));
            var manager = new MeasurementManager(XYZ.BasisX, XYZ.BasisY, new MeasurementSorter(1, 1, 1));
            manager.AddTotal(Along(XYZ.BasisX, XYZ.Zero, new XYZ(10, 0, 0)));
            manager.AddTotal(Along(XYZ.BasisY, XYZ.Zero, new XYZ(0, 5, 0)));
            var nearLeft = Along(XYZ.BasisY, new XYZ(1, 0, 0), new XYZ(1, 3, 0));
            var nearRight = Along(XYZ.BasisY, new XYZ(9, 0, 0), new XYZ(9, 3, 0));
            var alsoNearLeft = Along(XYZ.BasisY, new XYZ(2, 0, 0), new XYZ(2, 4, 0));

            // Each vertical chain goes to the side of the horizontal total 0 to 10 nearer to it: x
            // 1 to the left edge and x 9 to the right one.
            manager.MoveToSides(new[] { nearLeft, nearRight, alsoNearLeft }, dimensionType, HorizontalDirection.ByElement, VerticalDirection.Bottom);

            // nearLeft stands 1 before 0, nearRight 1 past 10 at 11, and alsoNearLeft one more
            // step out from the first on its side, at -2.
            Assert.Equal(new[] { -1d, 11, -2 }, new[] { nearLeft, nearRight, alsoNearLeft }.Select(m => Math.Round(m.MeasureLine.Origin.X, 9)));
        }

        [Fact]
        public void TheDiagonalTotalIsNotTheHorizontalOne()
        {
            var manager = new MeasurementManager(XYZ.BasisX, XYZ.BasisY, new MeasurementSorter(1, 1, 1));
            manager.AddTotal(Along(XYZ.BasisX, XYZ.Zero, new XYZ(10, 0, 0)));

            // Only a horizontal total was added, so no diagonal total is found.
            Assert.NotNull(manager.GetHorizontalTotal());
            Assert.Null(manager.GetDiagonalTotal());
        }

        [Fact]
        public void ChainsAfterOneThatSkipsTheTotalsStillReachTheTotalEnds()
        {
            var manager = new MeasurementManager(XYZ.BasisX, XYZ.BasisY, new MeasurementSorter(1, 1, 1));
            manager.AddTotal(Along(XYZ.BasisX, XYZ.Zero, new XYZ(10, 0, 0)));
            var skipping = Along(XYZ.BasisX, new XYZ(2, 3, 0), new XYZ(4, 3, 0));
            // This flag keeps the total's ends out of skipping, which stays at its own 2 points.
            skipping.DontAddReferencesFromTotalMeasurements = true;
            var chain = Along(XYZ.BasisX, new XYZ(3, 6, 0), new XYZ(5, 6, 0));
            manager.AddRange(new[] { skipping, chain });

            // chain, listed after skipping, still gains the total's 0 and 10: 0, 3, 5, 10, a
            // length of 10.
            manager.JoinAllToTotals();

            Assert.Equal(2, skipping.TotalSegements);
            Assert.Equal(4, chain.TotalSegements);
            Assert.Equal(10, chain.MeasureLength, 9);
        }

        [Fact]
        public void SystemOfElementsSpansItsOutermostFacesAndChainsAreExtendedToThem()
        {
            var document = new Document();
            var view = new View();
            document.AddElement(view);
            var left = ElementMeasureTests.Beam(document, XYZ.Zero, new XYZ(6, 0, 0));
            var right = ElementMeasureTests.Beam(document, new XYZ(4, 6, 0), new XYZ(10, 6, 0));
            var inner = ElementMeasureTests.Beam(document, new XYZ(3, 12, 0), new XYZ(5, 12, 0));
            // The beams span 0 to 6, 4 to 10 and 3 to 5 along X, each at its own Y.
            var measures = new[] { left, right, inner }.Select(b => ElementMeasureTests.Measure(b, view)).ToList();
            var system = new ElementsSystemMeasure(measures, XYZ.BasisX, XYZ.BasisY);

            // The system's total runs over the outermost ends, 0 to 10, referencing left at its
            // start and right at its end.
            var total = system.GetHorizontalTotal();
            Assert.Equal(10, total.MeasureLength, 9);
            Assert.Equal(left.Id, total[total.FirstMeasure].ElementId);
            Assert.Equal(right.Id, total[total.LastMeasure].ElementId);

            var chain = measures[2].GetHorizontalTotal();
            // ToList forces the join; the result is dropped and chain itself is checked, since the
            // join extends it in place.
            new MeasurementJoinToWholeSystemRule().JoinMeasurements(new[] { chain }, system).ToList();
            // inner's 3 to 5 is stretched to the system's ends: 0, 3, 5, 10, with the new ends
            // referencing left and right.
            Assert.Equal(4, chain.TotalSegements);
            Assert.Equal(0, chain.FirstMeasure.X, 9);
            Assert.Equal(10, chain.LastMeasure.X, 9);
            Assert.Equal(left.Id, chain[chain.FirstMeasure].ElementId);
            Assert.Equal(right.Id, chain[chain.LastMeasure].ElementId);
        }
    }
}
