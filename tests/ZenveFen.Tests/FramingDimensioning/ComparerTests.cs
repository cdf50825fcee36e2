/*
 * Tests the dimensioning comparers on small in-memory inputs: measurement chains come from
 * MeasurementTests.Along, imported statically, and elements come from a local Document. Each test
 * builds its own inputs, so no state passes between them. Between them the tests show which
 * differences each comparer ignores (offset, direction, sign, whatever a plane projects away) and
 * which ones it still catches (spacing, referenced elements, category).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality.Logical;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality;
using static ZenveFen.Tests.FramingDimensioning.MeasurementTests;

namespace ZenveFen.Tests.FramingDimensioning
{
    public class ComparerTests
    {
        [Fact]
        public void MeasurementsMatchWhenTheyDifferOnlyAlongTheMeasureDirection()
        {
            // chain has points at x 0, 2, 5; shifted has the same x positions 4 off in Y; reversed
            // lists them from 5 back to 0 along -X; otherSpacing moves the middle point to x 3.
            var comparer = new MeasurementsEqualityComparer();
            var chain = Along(XYZ.BasisX, XYZ.Zero, new XYZ(2, 0, 0), new XYZ(5, 0, 0));
            var shifted = Along(XYZ.BasisX, new XYZ(0, 4, 0), new XYZ(2, 4, 0), new XYZ(5, 4, 0));
            var reversed = Along(-XYZ.BasisX, new XYZ(5, 4, 0), new XYZ(2, 4, 0), new XYZ(0, 4, 0));
            var otherSpacing = Along(XYZ.BasisX, new XYZ(0, 4, 0), new XYZ(3, 4, 0), new XYZ(5, 4, 0));

            // The equal hash codes show the comparer can key hash sets and Distinct, not only
            // pairwise checks.
            Assert.True(comparer.Equals(chain, shifted));
            Assert.Equal(comparer.GetHashCode(chain), comparer.GetHashCode(shifted));
            // reversed still matches because it holds the same positions 0, 2, 5, while
            // otherSpacing and the two-point chain 0, 5 do not.
            Assert.True(comparer.Equals(chain, reversed));
            Assert.False(comparer.Equals(chain, otherSpacing));
            Assert.False(comparer.Equals(chain, Along(XYZ.BasisX, XYZ.Zero, new XYZ(5, 0, 0))));
        }

        [Fact]
        public void MeasurementEqualityNeedsTheSameSegmentsAndReferencedElements()
        {
            // sameElements copies chain's references onto points shifted 1 in Y, so only the
            // referenced elements decide the first assert.
            var comparer = new MeasurementEqualityComparer();
            var chain = Along(XYZ.BasisX, XYZ.Zero, new XYZ(2, 0, 0));
            var sameElements = new Measurement(XYZ.BasisX, XYZ.BasisY);
            foreach (var segment in chain.MeasureSegments)
            {
                sameElements.Add(segment.Key + new XYZ(0, 1, 0), segment.Value);
            }

            Assert.True(comparer.Equals(chain, sameElements));
            // Along makes a fresh element for every point, so a chain with identical points but
            // new references fails, as does one with other spacing.
            Assert.False(comparer.Equals(chain, Along(XYZ.BasisX, XYZ.Zero, new XYZ(2, 0, 0))));
            Assert.False(comparer.Equals(chain, Along(XYZ.BasisX, XYZ.Zero, new XYZ(3, 0, 0))));
        }

        [Fact]
        public void GeometryComparersIgnoreWhatTheyProjectAway()
        {
            // A vector and its negation count as parallel and hash alike; perpendicular axes do
            // not.
            var parallel = new ParallelVectorEqualityComparer();
            Assert.True(parallel.Equals(XYZ.BasisX, -XYZ.BasisX));
            Assert.Equal(parallel.GetHashCode(XYZ.BasisX), parallel.GetHashCode(-XYZ.BasisX));
            Assert.False(parallel.Equals(XYZ.BasisX, XYZ.BasisY));

            var floor = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
            // Lines are compared after projection onto the floor plane at z 0, so the reversed
            // line at z 3 coincides with line, while the one at y 1 does not.
            var onPlanes = new LineOnPlanesEqualityComparer(new[] { floor });
            var line = Line.CreateBound(XYZ.Zero, new XYZ(1, 0, 0));
            Assert.True(onPlanes.Equals(line, Line.CreateBound(new XYZ(1, 0, 3), new XYZ(0, 0, 3))));
            Assert.False(onPlanes.Equals(line, Line.CreateBound(new XYZ(0, 1, 3), new XYZ(1, 1, 3))));

            // Points are ordered by their X only: (2, 5, 0) comes after the origin and (2, -5, 0)
            // after it too, whatever their Y.
            var order = new PointOrderComparer(XYZ.BasisX);
            Assert.Equal(1, order.Compare(new XYZ(2, 5, 0), XYZ.Zero));
            Assert.Equal(-1, order.Compare(XYZ.Zero, new XYZ(2, -5, 0)));
            Assert.Equal(0, order.Compare(XYZ.BasisY, XYZ.BasisY));
        }

        [Fact]
        public void OrComparerGroupsItemsThatOnlyOneOfItsComparersCallsEqual()
        {
            // On the floor both low and high project to the origin, while on the wall plane x 0
            // their z of 1 and 2 still differ, so only onFloor calls them equal.
            var onFloor = new PointOnPlanesEqualityComparer(new[] { Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero) });
            var onWall = new PointOnPlanesEqualityComparer(new[] { Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero) });
            var comparer = new OrEqualityComparer<XYZ>(new IEqualityComparer<XYZ>[] { onFloor, onWall });
            XYZ low = new XYZ(0, 0, 1), high = new XYZ(0, 0, 2);

            Assert.True(comparer.Equals(low, high));
            // Distinct leaving one item shows the Or comparer's hash also agrees for the pair.
            Assert.Single(new[] { low, high }.Distinct(comparer));
        }

        [Fact]
        public void ElementsGroupByCategoryOrByTheirKind()
        {
            var document = new Document();
            // Builds an element of the given category, with an optional location, and adds it to
            // the local document.
            Element New(BuiltInCategory category, Location location = null)
            {
                var element = new Element { Category = new Category(category), Location = location };
                document.AddElement(element);
                return element;
            }
            // Only walls are listed by category; the two checks below show the other elements
            // falling into groups by kind instead.
            var comparer = new ElementGroupingByMeasureConfig(new[] { (int)BuiltInCategory.OST_Walls });
            var wall = new ElementGroupingModel(New(BuiltInCategory.OST_Walls), (int)BuiltInCategory.OST_Walls);
            var column = new ElementGroupingModel(New(BuiltInCategory.OST_StructuralColumns), (int)BuiltInCategory.OST_StructuralColumns);
            var beam = new ElementGroupingModel(New(BuiltInCategory.OST_StructuralFraming, new LocationCurve(Line.CreateBound(XYZ.Zero, XYZ.BasisX))), (int)BuiltInCategory.OST_StructuralFraming);
            var pipe = new ElementGroupingModel(New(BuiltInCategory.OST_PipeCurves, new LocationCurve(Line.CreateBound(XYZ.Zero, XYZ.BasisY))), (int)BuiltInCategory.OST_PipeCurves);

            // The listed walls keep their category id as GroupId, the column gets 4, and the beam
            // and the pipe, both with a line location, share 6, so they match across categories.
            Assert.False(comparer.Equals(wall, column));
            Assert.Equal(4, column.GroupId);
            Assert.True(comparer.Equals(beam, pipe));
            Assert.Equal(6, beam.GroupId);
            Assert.Equal((int)BuiltInCategory.OST_Walls, wall.GroupId);

            // Both comparers must agree: two new walls match, while a wall and a column already
            // differ on category.
            var byCategoryThenId = new AndCompositeEqualityComparer<Element>(new IEqualityComparer<Element>[] { new ElementByCategoryEqualityComparer(), new ElementBySymbolEqualityComparer() });
            Assert.True(byCategoryThenId.Equals(wall.Element, New(BuiltInCategory.OST_Walls)));
            Assert.False(byCategoryThenId.Equals(wall.Element, column.Element));
        }
    }
}
