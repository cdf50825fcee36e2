/*
 * Checks ElementWithFaceMeasure, which measures one element between its outermost faces seen from
 * a view and hands out total chains along the view's right and up directions. The Beam and Measure
 * helpers here are reused by the measurement and filtering tests.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace ZenveFen.Tests.FramingDimensioning
{
    public class ElementMeasureTests
    {
        /// <summary>
        /// Makes a beam from start to end with a box of the given width and height across its line,
        /// after registering a new family symbol for it in the document.
        /// </summary>
        internal static FamilyInstance Beam(Document document, XYZ start, XYZ end, double width = 2, double height = 3)
        {
            var symbol = new FamilySymbol(new Family());
            document.AddElement(symbol);
            var beam = new FamilyInstance(symbol) { BoxSize = new XYZ(0, width, height), Location = new LocationCurve(Line.CreateBound(start, end)) };
            document.AddElement(beam);
            return beam;
        }

        /// <summary>
        /// Faces come from OutsideFaces for the given view, and the view's right and up directions
        /// set the horizontal and vertical axes of the measure.
        /// </summary>
        internal static ElementWithFaceMeasure Measure(Element element, View view) =>
            new ElementWithFaceMeasure(element, e => e.OutsideFaces(view), view.RightDirection, view.UpDirection);

        [Fact]
        public void ElementIsMeasuredBetweenItsOutermostFacesAlongTheViewDirections()
        {
            var document = new Document();
            var view = new View();
            document.AddElement(view);
            var beam = Beam(document, new XYZ(1, 4, 0), new XYZ(11, 4, 0));

            var measure = Measure(beam, view);

            Assert.True(measure.HasMeasures);
            // The beam runs from x = 1 to x = 11, giving length 10. Its box gives width 2 and
            // height 3, and its centre is the midpoint (6, 4, 0).
            Assert.Equal(10, measure.LengthCurve.Length, 9);
            Assert.Equal(2, measure.WidthCurve.Length, 9);
            Assert.Equal(3, measure.HeightCurve.Length, 9);
            Assert.True(measure.Center.IsAlmostEqualTo(new XYZ(6, 4, 0)));

            var horizontal = measure.GetHorizontalTotal();
            Assert.Equal(10, horizontal.MeasureLength, 9);
            // The horizontal chain runs from smaller to larger X, and every point on it refers to
            // the beam.
            Assert.True(horizontal.FirstMeasure.X < horizontal.LastMeasure.X);
            Assert.All(horizontal.MeasureSegments.Values, r => Assert.Equal(beam.Id, r.ElementId));

            var vertical = measure.GetVerticalTotal();
            // The vertical chain spans the width of 2 across the beam and is ordered along Y.
            Assert.Equal(2, vertical.MeasureLength, 9);
            Assert.True(vertical.OrderDirection.IsAlmostEqualTo(XYZ.BasisY));
        }
    }
}
