/*
 * Places a beam in a section view and checks which measurer
 * ElementMeasurerProviderByBuiltInCategoryAndRules picks for it and which dimensions that measurer
 * draws. A view looking across the beam gets the in-section structural framing measurer, while a
 * view looking along the beam gets the generic one. Dimensions are told apart by how far their
 * references spread along X and along Z.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Common.Model;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace ZenveFen.Tests.FramingDimensioning
{
    public class BeamInSectionMeasureTests
    {
        // A beam from x 0 to 10, 2 wide (y -1..1) and 3 high (z -1.5..1.5), seen in a section view.
        private static (DocumentContainer, FamilyInstance, ElementMeasureRule) Setup(XYZ right, XYZ up)
        {
            var document = new Document();
            // ViewDirection is right × up. For (X, Z) that gives -Y, looking across the beam; for
            // (Y, Z) it gives X, looking along the beam's axis.
            var view = new View { RightDirection = right, UpDirection = up, ViewDirection = right.CrossProduct(up), Origin = new XYZ(0, -5, 0), Scale = 50 };
            document.AddElement(view);
            document.ActiveView = view;
            var dimensionType = new DimensionType();
            // The rule refers to this dimension type through a DisplayModel holding its UniqueId
            // and Name.
            dimensionType.AddParameter(new Parameter(BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST, StorageType.Double, 0.01));
            document.AddElement(dimensionType);
            var beam = ElementMeasureTests.Beam(document, XYZ.Zero, new XYZ(10, 0, 0), 2, 3);
            // The provider chooses by built-in category, so the beam is marked as structural
            // framing.
            beam.Category = new Category(BuiltInCategory.OST_StructuralFraming);
            var rule = new ElementMeasureRule { DimensionType = new DisplayModel(dimensionType.UniqueId, dimensionType.Name) };
            return (new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(document) }), beam, rule);
        }

        // The extent of a dimension's references along a direction.
        private static double Span(Dimension dimension, XYZ direction)
        {
            // Projects each reference point onto direction and takes max minus min. A dimension
            // over the beam's length spans 10 along X and 0 along Z.
            List<double> along = dimension.References.Cast<Reference>().Select(r => r.GlobalPoint.DotProduct(direction)).ToList();
            return along.Max() - along.Min();
        }

        [Fact]
        public void BeamSeenFromItsSideIsMeasuredOverItsLengthAndHeight()
        {
            var (docH, beam, rule) = Setup(XYZ.BasisX, XYZ.BasisZ);

            var measurer = new ElementMeasurerProviderByBuiltInCategoryAndRules(docH, rule).Provide(beam);

            Assert.IsType<SingleStructuralFramingElementMeasurerInSection>(measurer);
            // Measuring creates dimensions in the document, so it runs inside a transaction.
            List<Dimension> dimensions = FramingExtensions4D.FramingElementJobsTests.InTransaction(docH.Doc, () => measurer.Measure(beam).ToList());
            // The two totals and one chain on each of the four sides.
            Assert.Equal(6, dimensions.Count);
            // Three dimensions span exactly the 10 length with no height, and three span the 3
            // height with no length.
            Assert.Equal(3, dimensions.Count(d => Span(d, XYZ.BasisX) > 9.999 && Span(d, XYZ.BasisX) < 10.001 && Span(d, XYZ.BasisZ) < 1e-6));
            Assert.Equal(3, dimensions.Count(d => Span(d, XYZ.BasisZ) > 2.999 && Span(d, XYZ.BasisZ) < 3.001 && Span(d, XYZ.BasisX) < 1e-6));
            // The first reference of every dimension is on the beam.
            Assert.All(dimensions, d => Assert.Equal(beam.Id, d.References.Cast<Reference>().First().ElementId));
        }

        [Fact]
        public void BeamInSectionGetsOnlyTheTotalItsRuleAsksFor()
        {
            var (docH, beam, rule) = Setup(XYZ.BasisX, XYZ.BasisZ);
            // With the vertical total turned off, the 3 dimensions along X stay and those spanning
            // the height drop from 3 to 2.
            rule.MeasureVerticalTotal = false;

            var measurer = new ElementMeasurerProviderByBuiltInCategoryAndRules(docH, rule).Provide(beam);
            List<Dimension> dimensions = FramingExtensions4D.FramingElementJobsTests.InTransaction(docH.Doc, () => measurer.Measure(beam).ToList());

            // The horizontal total and the four side chains; no vertical total.
            Assert.Equal(5, dimensions.Count);
            Assert.Equal(3, dimensions.Count(d => Span(d, XYZ.BasisX) > 9.999 && Span(d, XYZ.BasisX) < 10.001 && Span(d, XYZ.BasisZ) < 1e-6));
            Assert.Equal(2, dimensions.Count(d => Span(d, XYZ.BasisZ) > 2.999 && Span(d, XYZ.BasisZ) < 3.001 && Span(d, XYZ.BasisX) < 1e-6));
        }

        [Fact]
        public void BeamSeenAlongItsAxisIsNotMeasuredInSection()
        {
            var (docH, beam, rule) = Setup(XYZ.BasisY, XYZ.BasisZ);

            // Looking along the axis, the provider returns the generic measurer. Building the
            // in-section measurer directly for that view yields no dimensions at all.
            Assert.IsType<SingleElementMeasurerGeneric>(new ElementMeasurerProviderByBuiltInCategoryAndRules(docH, rule).Provide(beam));
            var inSection = new SingleStructuralFramingElementMeasurerInSection(docH, docH.Doc.ActiveView, rule, null, null);
            Assert.Empty(inSection.Measure(beam));
        }
    }
}
