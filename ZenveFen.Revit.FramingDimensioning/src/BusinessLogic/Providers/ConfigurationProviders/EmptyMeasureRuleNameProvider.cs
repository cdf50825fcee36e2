/*
 * Returns each measure rule's stored name unchanged, for places that expect a rule-name provider
 * but want no category-based renaming.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers.ConfigurationProviders
{
    public class EmptyMeasureRuleNameProvider : IValueProvider<MeasureRule, string>
    {
        public string Provide(MeasureRule item)
        {
            return item.Name;
        }
    }
}
