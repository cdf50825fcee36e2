/*
 * Names a measure rule after its Revit category when it has one, and otherwise keeps the name
 * stored on the rule.
 */
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

using ZenveFen.Revit.FramingDimensioning.Common.Providers;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers.ConfigurationProviders
{
    public class ByCategoryMeasureRuleNameProvider : IValueProvider<MeasureRule, string>
    {
        private IValueProvider<BuiltInCategory, string> _categoryToStringConverter = null;

        /// <summary>
        /// Wraps a BuiltInCategoryNameProvider in a CachedValueProvider keyed by the category's
        /// integer value.
        /// </summary>
        public ByCategoryMeasureRuleNameProvider(Document document)
            :this(new CachedValueProvider<BuiltInCategory, string>(new BuiltInCategoryNameProvider(document), c => (int)c))
        {
    
        }

        public ByCategoryMeasureRuleNameProvider(IValueProvider<BuiltInCategory, string> categoryToStringConverter)
        {
            _categoryToStringConverter = categoryToStringConverter;
        }

        /// <summary>
        /// Category -1 and part-opening rules keep their own name. For other rules, the rule name
        /// is also used when the converter returns null for the category.
        /// </summary>
        public string Provide(MeasureRule rule)
        {
            if (rule.Category == -1 || rule.IsPartOpenings())
            {
               return rule.Name;
            }

           return _categoryToStringConverter.Provide((BuiltInCategory) rule.Category) ?? rule.Name;
        }

        /// <summary>
        /// Appends the postfix after a space unless the name already ends with it. For example,
        /// "Beams" with "Top" gives "Beams Top", while "Beams Top" stays as it is.
        /// </summary>
        private string AddPostFix(MeasureRule rule, string postfix)
        {
            var name = _categoryToStringConverter.Provide((BuiltInCategory)rule.Category) ?? rule.Name;

            if (! name.EndsWith(postfix))
            {
                name = $"{name} {postfix}";
            }

            return name;
        }
    }
}
