using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.Elements
{
    /// <summary>
    /// The elements that the provider gives and the filter lets through; the filter starts afresh on
    /// each call.
    /// </summary>
    public class ElementsProviderWithFiler : IValueProvider<Document, List<Element>>
    {
        private readonly IValueProvider<Document, List<Element>> _provider;
        private readonly IFilter<Element> _filter;

        public ElementsProviderWithFiler(IValueProvider<Document, List<Element>> provider, IFilter<Element> filter)
        {
            _provider = provider;
            _filter = filter;
        }

        public List<Element> Provide(Document item)
        {
            _filter.Reset();
            return (_provider.Provide(item) ?? new List<Element>()).Where(_filter.Belongs).ToList();
        }
    }
}
