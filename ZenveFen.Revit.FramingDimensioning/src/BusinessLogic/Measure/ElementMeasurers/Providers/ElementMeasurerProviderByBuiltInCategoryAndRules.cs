/*
 * Chooses a measurer for an element. Structural framing gets the section measurer when its parsed
 * bounding planes include a side plane matching the active view's direction; everything else gets
 * the generic measurer. Both measurers receive the same rule and a dimension type repository built
 * for the current document on each call. Any exception during the check falls back to the generic
 * measurer.
 */
using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Dimensioning;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories;
using Autodesk.Revit.DB;
using System;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers
{
    public class ElementMeasurerProviderByBuiltInCategoryAndRules : IValueProvider<Element, IElementMeasurer<Element>>
    {
        private readonly DocumentContainer _docH;
        private readonly ElementMeasureRule _measureRule;

        public ElementMeasurerProviderByBuiltInCategoryAndRules(DocumentContainer docH,ElementMeasureRule measureRule)
        {
            _docH = docH;
            _measureRule = measureRule;
        }
        public IElementMeasurer<Element> Provide(Element e)
        {
            var dimensionTypeRepository= new DimensionTypesRepository(new QuickProvider<Document>(_docH.Doc));
            try
            {
                // The null check on Category comes before reading its Id.
                if (e.Category != null && e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming && IsValidBeam(e))
                {
                    return new SingleStructuralFramingElementMeasurerInSection(_docH,_docH.Doc.ActiveView,_measureRule,new Dimensioner(_docH.Doc.Create),dimensionTypeRepository);
                }
            }
            catch (Exception) {}
            return new SingleElementMeasurerGeneric(_docH,_measureRule, dimensionTypeRepository);
        }

        private bool IsValidBeam(Element e)
        {
            var parsed = new GeometryAnalyzer.GeometryParsers.BeamParsers.BeamParserOnlyBoundigPlanesProvider().Construct().Parse(e, Transform.Identity);
            // A beam qualifies only when parsing returns bounding planes and at least one side
            // plane's normal matches the view direction within 0.0001. A null parse result or
            // missing planes disqualify it.
            return parsed != null && parsed.BP != null && parsed.BP.SidePlanes.Any(sp=>sp.Normal.IsVectorsEqualAnySideByPointCompare(_docH.Doc.ActiveView.ViewDirection, 0.0001));
        }
    }
}
