/*
 * Measures one Revit element. Each call creates a fresh ElementMeasurerGeneric over the
 * container's UI document, gives its dimensioner the dimension type that the repository returns
 * for the rule's type id, and returns the dimensions made under the stored rule.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    public class SingleElementMeasurerGeneric : IElementMeasurer<Element>
    {
        private DocumentContainer _docH;
        private ElementMeasureRule _measurementRule;
        private DimensionTypesRepository _dimensionTypeProvider;

        public SingleElementMeasurerGeneric(DocumentContainer docH, ElementMeasureRule rule, DimensionTypesRepository dimensionTypeProvider)
        {
            _docH = docH;
            _measurementRule = rule;
            _dimensionTypeProvider = dimensionTypeProvider;
        }

        public IEnumerable<Dimension> Measure(Element item)
        {
            // A null item skips measuring and yields null rather than an empty sequence, so
            // callers must check for null.
            IList<Dimension> ds = null;
            if (item != null)
            {
                // The nested initializer sets DimensionType on the measurer's existing Dimensioner
                // object instead of assigning a new one.
                ds = new ElementMeasurerGeneric(_docH.UiDoc)
                {
                    Dimensioner =
                    {
                        DimensionType = _dimensionTypeProvider.GetDimensionType(_measurementRule.DimensionType.Id)
                    }
                }.MeasureElement(item, _measurementRule);
            }
            return ds;
        }
    }
}
