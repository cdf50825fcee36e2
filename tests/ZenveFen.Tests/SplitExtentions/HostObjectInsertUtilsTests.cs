/*
 * Checks HostObjectInsertUtils, which turns wall openings into inserts along the wall's location
 * line and works out where the wall may be split around them. The flow under test is as follows:
 * opening information becomes HostInserts, overlapping inserts are cut into pieces, and split
 * points are placed around each insert while taking its neighbours and the wall's ends into
 * account. After that, points are moved off or matched to inserts, and points whose gaps would hit
 * an insert are filtered out. The nested Wall class lets each case be written in positions along a
 * 20 ft wall. The theories run both drawing directions, so results must not depend on which way
 * the wall was drawn.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.Extentions.ExplodeWall;
using ZenveFen.SplitExtentions.Enums;
using ZenveFen.SplitExtentions.Models;
using ZenveFen.SplitExtentions.Persistance;
using ZenveFen.SplitExtentions.Utilities;

namespace ZenveFen.Tests.SplitExtentions
{
    public class HostObjectInsertUtilsTests
    {
        /// <summary>A 20 ft wall along X, drawn forward or backward; positions are measured from its start.</summary>
        private sealed class Wall
        {
            /// <summary>
            /// A reversed wall starts at x=20 and runs toward -X. Position 0 is then at x=20 and
            /// position 20 at the origin.
            /// </summary>
            public Wall(bool reversed)
            {
                Direction = reversed ? XYZ.BasisX.Negate() : XYZ.BasisX;
                Start = reversed ? new XYZ(20, 0, 0) : XYZ.Zero;
                Line = Line.CreateBound(Start, At(20));
            }

            public XYZ Direction { get; }
            public XYZ Start { get; }
            public Line Line { get; }

            public XYZ At(double position) => Start + Direction * position;

            /// <summary>
            /// Projects a point onto the wall direction from Start. On the reversed wall, x=16
            /// gives (16-20)*-1 = 4.
            /// </summary>
            public double PositionOf(XYZ point) => (point - Start).DotProduct(Direction);

            public Outline Box(double from, double to)
            {
                XYZ a = At(from), b = At(to);
                // The X bounds are sorted because a reversed wall gives a.X greater than b.X. The
                // box spans 0.5 either side of the wall line and 7 high, so it straddles the line.
                return new Outline(new XYZ(System.Math.Min(a.X, b.X), -0.5, 0), new XYZ(System.Math.Max(a.X, b.X), 0.5, 7));
            }

            /// <summary>
            /// All test inserts use the Arround splitting type. By default, both sides are original
            /// and the width counts as proper.
            /// </summary>
            public HostInsert Insert(double from, double to, InsertCategory category, double splitDistance,
                bool leftOriginal = true, bool rightOriginal = true, bool properWidth = true) =>
                new HostInsert(Line.CreateBound(At(from), At(to)), category, splitDistance, leftOriginal, rightOriginal,
                    properWidth, InsertSplittingType.Arround);

            /// <summary>
            /// Rounding to 6 decimals absorbs floating-point error from reversed directions, so
            /// positions can be compared as exact arrays.
            /// </summary>
            public double[] Positions(IEnumerable<XYZ> points) => points.Select(p => System.Math.Round(PositionOf(p), 6)).ToArray();
        }

        private static readonly Wall Forward = new Wall(false);

        private static FamilyInstanceInformation Family(Wall wall, BuiltInCategory category, double from, double to) =>
            new FamilyInstanceInformation { Category = new Category(category), OpeningOutline = wall.Box(from, to) };

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GetHostInserts_TakesEachCategorysSettings_AndTheSpanAlongTheWall(bool reversed)
        {
            var wall = new Wall(reversed);
            var settings = new SplitByElementsSettings
            {
                DoorSplitDistance = 0.5, MinSplittingDoorWidth = 3, WindowSplitDistance = 0.25, MinSplittingWindowWidth = 1,
                GenericSplitDistance = 0.75, MinSplittingGenericWidth = 1
            };
            // The door spans 2 to 4, a system opening 5 to 6, a window 6 to 8, and an opening
            // built from an id and the name "Generic Models" spans 10 to 11.
            var openings = new List<OpeningInformation>
            {
                Family(wall, BuiltInCategory.OST_Doors, 2, 4),
                new SystemOpeningInformation { OpeningOutline = wall.Box(5, 6) },
                Family(wall, BuiltInCategory.OST_Windows, 6, 8),
                new FamilyInstanceInformation { Category = new Category(new ElementId(-2000151), "Generic Models"), OpeningOutline = wall.Box(10, 11) }
            };

            var inserts = HostObjectInsertUtils.GetHostInserts(openings, settings, wall.Line);

            // The system opening yields no insert, and the generic-named category maps to Generic.
            // The remaining inserts keep their input order.
            Assert.Equal(new[] { InsertCategory.Door, InsertCategory.Window, InsertCategory.Generic }, inserts.Select(i => i.Category).ToArray());
            Assert.Equal(new[] { 0.5, 0.25, 0.75 }, inserts.Select(i => i.SplitDistance).ToArray());
            // The door's 2 ft is below its minimum of 3, so it is not a proper width. The window's
            // 2 is at least 1, and the generic's 1 equals its minimum, so a width equal to the
            // minimum counts.
            Assert.Equal(new[] { false, true, true }, inserts.Select(i => i.IsProperWidth).ToArray());
            // The door's location line runs from position 2 to 4 in the wall's own direction and
            // lies on the wall line at Y=0, not on the box edge.
            Assert.Equal(new[] { 2.0, 4.0 }, wall.Positions(new[] { inserts[0].LocationLine.GetEndPoint(0), inserts[0].LocationLine.GetEndPoint(1) }));
            Assert.Equal(0, inserts[0].LocationLine.GetEndPoint(0).Y, 9);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SplitByIntersections_CutsOverlapsIntoMixedPieces_WithCutSidesNotOriginal(bool reversed)
        {
            var wall = new Wall(reversed);
            // The window (4 to 7) and the door (2 to 5) overlap on 4 to 5. They are deliberately
            // passed out of order.
            var inserts = new List<HostInsert> { wall.Insert(4, 7, InsertCategory.Window, 0.25), wall.Insert(2, 5, InsertCategory.Door, 0.5) };

            var pieces = HostObjectInsertUtils.GetHostInsertSplitedByIntersections(inserts)
                .OrderBy(p => wall.PositionOf(p.LocationLine.GetEndPoint(0))).ToList();

            // Three pieces result: door 2 to 4, overlap 4 to 5, and window 5 to 7. The last
            // piece's end closes the list at 7.
            Assert.Equal(new[] { 2.0, 4.0, 5.0, 7.0 }, wall.Positions(pieces.Select(p => p.LocationLine.GetEndPoint(0)).Concat(new[] { pieces[2].LocationLine.GetEndPoint(1) })));
            Assert.Equal(new[] { InsertCategory.Door, InsertCategory.Mixed, InsertCategory.Window }, pieces.Select(p => p.Category).ToArray());
            // Only the untouched outer ends stay original. The door's right side at 4 and the
            // window's left side at 5 are cut, and the mixed piece is cut on both sides, is never
            // split and has a split distance of 0.
            Assert.Equal(new[] { true, false, false }, pieces.Select(p => p.IsLeftSideOriginal).ToArray());
            Assert.Equal(new[] { false, false, true }, pieces.Select(p => p.IsRightSideOriginal).ToArray());
            Assert.Equal(InsertSplittingType.DoNotSplit, pieces[1].SplittingType);
            Assert.Equal(0, pieces[1].SplitDistance);
        }

        [Fact]
        public void SplitByIntersections_KeepsTheKindOfSameKindOverlaps_AndLeavesTouchingSpansWhole()
        {
            // On the forward wall the positions are exact, so comparing with 4 using == is
            // reliable. The overlap of two windows stays a Window with Arround splitting, but it
            // takes the non-proper width of its second source.
            var same = HostObjectInsertUtils.GetHostInsertSplitedByIntersections(new List<HostInsert>
                { Forward.Insert(2, 5, InsertCategory.Window, 0.25), Forward.Insert(4, 7, InsertCategory.Window, 0.25, properWidth: false) });
            var overlap = same.Single(p => Forward.PositionOf(p.LocationLine.GetEndPoint(0)) == 4);
            Assert.Equal(InsertCategory.Window, overlap.Category);
            Assert.Equal(InsertSplittingType.Arround, overlap.SplittingType);
            Assert.False(overlap.IsProperWidth);

            // Spans that only touch at 4 do not overlap. Both stay whole and keep both sides
            // original.
            var touching = HostObjectInsertUtils.GetHostInsertSplitedByIntersections(new List<HostInsert>
                { Forward.Insert(2, 4, InsertCategory.Door, 0.5), Forward.Insert(4, 6, InsertCategory.Window, 0.25) });
            Assert.Equal(2, touching.Count);
            Assert.All(touching, p => Assert.True(p.IsLeftSideOriginal && p.IsRightSideOriginal));
        }

        [Fact]
        public void SplitPointsAround_KeepTheSplitDistance_FromOriginalSidesInsideTheWall()
        {
            // Passing null neighbours leaves only the wall line to limit the points.
            List<XYZ> Around(HostInsert insert) => HostObjectInsertUtils.GetSplitPointsAroundHostInsert(insert, null, null, Forward.Line);

            // A door from 5 to 7 with distance 0.5 gets points 0.5 outside each side: 4.5 and 7.5.
            Assert.Equal(new[] { 4.5, 7.5 }, Forward.Positions(Around(Forward.Insert(5, 7, InsertCategory.Door, 0.5))));
            // The left point would fall on the wall's start at 0.0, so it is dropped and only 2.5
            // remains.
            Assert.Equal(new[] { 2.5 }, Forward.Positions(Around(Forward.Insert(0.5, 2, InsertCategory.Door, 0.5))));
            // The insert runs past the wall end, so its right point at 21.5 lies outside and only
            // 18.5 remains.
            Assert.Equal(new[] { 18.5 }, Forward.Positions(Around(Forward.Insert(19, 21, InsertCategory.Door, 0.5))));
            // A side that is not original gets no point. A span that is not a proper width gets
            // none at all.
            Assert.Equal(new[] { 7.5 }, Forward.Positions(Around(Forward.Insert(5, 7, InsertCategory.Door, 0.5, leftOriginal: false))));
            Assert.Empty(Around(Forward.Insert(5, 7, InsertCategory.Door, 0.5, properWidth: false)));
        }

        [Fact]
        public void SplitPointsBetweenNeighbours_AreAddedOnce_WhenTheSpansAreExactlyBothDistancesApart()
        {
            // The first insert's right point is 7 + 0.4 = 7.4. The exact insert starts at 8 - 0.6
            // = 7.4, the same point, so the gap of 1 is exactly both distances. The far insert
            // leaves a gap of 2, and the near insert leaves only 0.5.
            var first = Forward.Insert(5, 7, InsertCategory.Door, 0.4);
            var exact = Forward.Insert(8, 10, InsertCategory.Window, 0.6);
            var far = Forward.Insert(9, 11, InsertCategory.Window, 0.6);
            var near = Forward.Insert(7.5, 9, InsertCategory.Window, 0.6);

            // Skip(1) drops the left point at 4.6, leaving the shared 7.4 from the first insert's
            // side.
            Assert.Equal(new[] { 7.4 }, Forward.Positions(HostObjectInsertUtils.GetSplitPointsAroundHostInsert(first, null, exact, Forward.Line)).Skip(1));
            // When the exact insert is processed after its previous neighbour, 7.4 is not added
            // again and only 10.6 remains.
            Assert.Equal(new[] { 10.6 }, Forward.Positions(HostObjectInsertUtils.GetSplitPointsAroundHostInsert(exact, first, null, Forward.Line)));
            // With a wider gap, each span gets its own point. For the far insert these are 9 - 0.6
            // = 8.4 and 11 + 0.6 = 11.6.
            Assert.Equal(new[] { 8.4, 11.6 }, Forward.Positions(HostObjectInsertUtils.GetSplitPointsAroundHostInsert(far, first, null, Forward.Line)));
            // The near neighbour leaves too little room, so no point goes between them and only
            // the left point 4.6 remains.
            Assert.Equal(new[] { 4.6 }, Forward.Positions(HostObjectInsertUtils.GetSplitPointsAroundHostInsert(first, null, near, Forward.Line)));
        }

        [Fact]
        public void IntersectingInsert_IsFoundInItsWidenedRange_ClampedByNeighbours_AndThePointMovesToTheNearerSide()
        {
            // The door (5 to 7, distance 2) widens to 3 to 9, and the window (8 to 10, distance
            // 1.5) widens to 6.5 to 11.5. These ranges overlap, which is where clamping by
            // neighbours applies.
            var inserts = new List<HostInsert> { Forward.Insert(5, 7, InsertCategory.Door, 2), Forward.Insert(8, 10, InsertCategory.Window, 1.5) };
            var comparer = new XYZ_ByDirectionComparer(XYZ.BasisX);
            HostInsert Find(double position, ref int index) =>
                HostObjectInsertUtils.GetIntersectingHostInsert(inserts, ref index, Forward.At(position), comparer, XYZ.BasisX, Forward.At(0), Forward.At(20));

            int index = 0;
            // 7.9 lies before the window's start at 8, so it falls to the door. 8.1 falls to the
            // window, and the search index advances to 1.
            Assert.Same(inserts[0], Find(7.9, ref index));
            Assert.Same(inserts[1], Find(8.1, ref index));
            Assert.Equal(1, index);
            // With the search at index 1, 6.8 is not found. It lies inside the window's widened
            // range but before the door ends at 7.
            Assert.Null(Find(6.8, ref index));
            index = 0;
            // After resetting the index, the exact widened ends 3 and 11.5 are not matched, so
            // both bounds are exclusive.
            Assert.Null(Find(3, ref index));
            Assert.Null(Find(11.5, ref index));

            // 6.5 is nearer the door's right side at 7, so it moves to 7 + 2 = 9. 5.5 is nearer
            // the left side at 5, so it moves to 5 - 2 = 3.
            Assert.Equal(new[] { 9.0 }, Forward.Positions(new[] { HostObjectInsertUtils.GetModifiedPointByHostInsert(Forward.At(6.5), inserts[0], XYZ.BasisX) }));
            Assert.Equal(new[] { 3.0 }, Forward.Positions(new[] { HostObjectInsertUtils.GetModifiedPointByHostInsert(Forward.At(5.5), inserts[0], XYZ.BasisX) }));
            // When the nearer side is not original, no moved point is returned.
            Assert.Null(HostObjectInsertUtils.GetModifiedPointByHostInsert(Forward.At(6.5), Forward.Insert(5, 7, InsertCategory.Door, 2, rightOriginal: false), XYZ.BasisX));
            // 8.2 lies in the window, which is the neighbour after index 0. 6 lies inside the door
            // itself and is not counted.
            Assert.True(HostObjectInsertUtils.DoesPointIntersectWithNeighbourHostInsert(Forward.At(8.2), 0, inserts, XYZ.BasisX, comparer));
            Assert.False(HostObjectInsertUtils.DoesPointIntersectWithNeighbourHostInsert(Forward.At(6), 0, inserts, XYZ.BasisX, comparer));
        }

        [Fact]
        public void Gaps_DropPointsOverlappingAnInsert_TouchingCountsForSystemOpeningsOnly()
        {
            var inserts = new List<HostInsert> { Forward.Insert(5, 7, InsertCategory.Door, 0.5), Forward.Insert(10, 12, InsertCategory.System, 0.5) };
            // With a gap of 0.2, the points cover 4.8 to 5.0, 4.85 to 5.05, 9.8 to 10.0 and 14.9
            // to 15.1.
            var points = new[] { 4.9, 4.95, 9.9, 15 }.Select(Forward.At).ToList();

            var kept = HostObjectInsertUtils.GetPointsWhichGapDontIntersectAnyInsert(points, 0.2, inserts, XYZ.BasisX);

            // 4.9 only touches the door at 5, so it is kept. 4.95 overlaps the door and is
            // dropped. 9.9 touches the system opening at 10 and is dropped, because touching
            // counts for system openings.
            Assert.Equal(new[] { 4.9, 15.0 }, Forward.Positions(kept));
            Assert.True(HostObjectInsertUtils.IsGapAroundAnyProfileOpening(Forward.At(9.9), 0.2, inserts));
            // 9.8 with a gap of 0.19 reaches only 9.895, which falls short of the system opening
            // at 10.
            Assert.False(HostObjectInsertUtils.IsGapAroundAnyProfileOpening(Forward.At(9.8), 0.19, inserts));
        }

        [Fact]
        public void GapAroundInsertLocation_CountsOnlyWhenTheGapCoversAnOpeningsMiddle()
        {
            var inserts = new List<HostInsert> { Forward.Insert(5, 7, InsertCategory.Door, 0.5), Forward.Insert(10, 12, InsertCategory.System, 0.5) };

            // At 5.5, a gap of 1.2 covers 4.9 to 6.1, which takes in the door's middle at 6. A gap
            // of 1.0 reaches exactly 6, which is not enough, so the middle must lie strictly
            // inside the gap.
            Assert.True(HostObjectInsertUtils.IsGapAroundAnyInsertLocation(Forward.At(5.5), 1.2, inserts));
            Assert.False(HostObjectInsertUtils.IsGapAroundAnyInsertLocation(Forward.At(5.5), 1.0, inserts));
            Assert.False(HostObjectInsertUtils.IsGapAroundAnyInsertLocation(Forward.At(6), 0, inserts));
            // The system opening never counts here, even though the gap from 9 to 13 spans its
            // middle at 11.
            Assert.False(HostObjectInsertUtils.IsGapAroundAnyInsertLocation(Forward.At(11), 4, inserts.Skip(1).ToList()));
        }
    }
}
