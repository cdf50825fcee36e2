using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers.ConfigurationProviders
{
    /// <summary>
    /// The name the document shows for a built-in category; empty when it knows none.
    /// </summary>
    public class BuiltInCategoryNameProvider : IValueProvider<BuiltInCategory, string>
    {
        private readonly Document _document;

        public BuiltInCategoryNameProvider(Document document)
        {
            _document = document;
        }

        public string Provide(BuiltInCategory category)
        {
            return Category.GetCategory(_document, category)?.Name ?? string.Empty;
        }
    }
}
