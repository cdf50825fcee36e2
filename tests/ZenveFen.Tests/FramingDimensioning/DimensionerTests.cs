/*
 * Checks that Dimensioner turns a measurement into a dimension in the document, laid along the
 * measure line and pushed off it sideways. The offset is the snap distance parameter of the
 * dimension type, times the factor passed in, times the view scale. The measurement's reference
 * array is handed over as the same instance.
 */
using System;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Dimensioning;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace ZenveFen.Tests.FramingDimensioning
{
    public class DimensionerTests
    {
        /// <summary>
        /// Builds a view at scale 50 and a measurement from the origin to (3, 0, 0) whose offset
        /// direction is Y. The measurement references one wall twice, so its reference array has
        /// two entries.
        /// </summary>
        private static (Document, View, MeasurementBase) Setup()
        {
            var document = new Document();
            var view = new View { Scale = 50 };
            document.AddElement(view);
            var wall = new Element();
            document.AddElement(wall);
            var measurement = new MeasurementBase
            {
                MeasureLine = Line.CreateBound(XYZ.Zero, new XYZ(3, 0, 0)),
                Direction = XYZ.BasisY,
            };
            measurement.References.Append(new Reference(wall));
            measurement.References.Append(new Reference(wall));
            return (document, view, measurement);
        }

        [Fact]
        public void CreatesDimensionOfTheMeasurementOffsetBySnapDistanceAndScale()
        {
            var (document, view, measurement) = Setup();
            var dimensionType = new DimensionType();
            dimensionType.AddParameter(new Parameter(BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST, StorageType.Double, 0.01));
            document.AddElement(dimensionType);
            // The dimension type is set here because its snap distance of 0.01 drives the offset
            // checked below.
            var dimensioner = new Dimensioner(document.Create) { DimensionType = dimensionType };

            var dimension = FramingExtensions4D.FramingElementJobsTests.InTransaction(document, () => dimensioner.CreateDimension(view, measurement, 2));

            Assert.Same(dimension, document.GetElement(dimension.Id));
            Assert.Same(measurement.References, dimension.References);
            Assert.Same(dimensionType, dimension.DimensionType);
            var line = (Line)dimension.Curve;
            // With snap 0.01, factor 2 and scale 50, the line moves 0.01 × 2 × 50 = 1 along Y. Its
            // origin is therefore (0, 1, 0), and it still runs along X.
            Assert.True(line.Origin.IsAlmostEqualTo(new XYZ(0, 0.01 * 2 * 50, 0)));
            Assert.True(line.Direction.IsAlmostEqualTo(XYZ.BasisX));

            // A factor of zero leaves the dimension line on the measure line itself.
            var notOffset = FramingExtensions4D.FramingElementJobsTests.InTransaction(document, () => dimensioner.CreateDimension(view, measurement, 0));
            Assert.True(((Line)notOffset.Curve).Origin.IsAlmostEqualTo(XYZ.Zero));
        }

        [Fact]
        public void RefusesNullDocument()
        {
            // The document is checked in the constructor, so a null one fails at once rather than
            // when the first dimension is made.
            Assert.Throws<ArgumentNullException>(() => new Dimensioner(null));
        }
    }
}
