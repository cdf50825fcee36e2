/*
 * Chooses which dimension type id to use for a measurement: the rule's common one, or the one on
 * each measurement's details.
 */
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers.DimeniosnTypeProviders
{
    public class DimensionTypeProviderByDetails : IValueProvider<MeasurementDetails, DimensionType>
    {
        private readonly string _ruleDimensionTypeId;
        private readonly bool _useRuleDimension;
        private readonly IValueProvider<string, DimensionType> _dimensionTypeProvider;

        public DimensionTypeProviderByDetails(MeasureRule rule, IValueProvider<string, DimensionType> dimensionTypeProvider)
        {
            _ruleDimensionTypeId = rule.CommonDetails.DimensionType.Id;

            // Rules for any category other than structural framing and structural columns always
            // use the rule-wide type. Framing and column rules honour the type set on each
            // MeasurementDetails instead.
            _useRuleDimension = rule.Category != (int)BuiltInCategory.OST_StructuralFraming && rule.Category != (int)BuiltInCategory.OST_StructuralColumns;

            _dimensionTypeProvider = dimensionTypeProvider;
        }

        public DimensionType Provide(MeasurementDetails item)
        {
            string dimTypeId = _useRuleDimension ? _ruleDimensionTypeId : item.DimensionType.Id;

            return _dimensionTypeProvider.Provide(dimTypeId);
        }
    }
}
