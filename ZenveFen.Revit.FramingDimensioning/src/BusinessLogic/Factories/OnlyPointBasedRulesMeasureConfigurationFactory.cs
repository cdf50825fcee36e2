/*
 * Defines a measure configuration factory that adds nothing to its base: both constructors and
 * Create pass their arguments straight to DefaultMeasureConfigurationFactory.
 */
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers.ConfigurationProviders;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories
{
    public class OnlyPointBasedRulesMeasureConfigurationFactory : DefaultMeasureConfigurationFactory
    {
        public OnlyPointBasedRulesMeasureConfigurationFactory(Document document) : base(document)
        {
        }

        public OnlyPointBasedRulesMeasureConfigurationFactory(IValueProvider<MeasureRule, string> measureRuleNameProvider) : base(measureRuleNameProvider)
        {
        }

        /// <summary>
        /// The override returns the base result unchanged, so configurations from this factory
        /// match those of the base factory for the same name.
        /// </summary>
        public override MeasureConfiguration Create(string name)
        {
            return base.Create(name);
        }
    }
}
