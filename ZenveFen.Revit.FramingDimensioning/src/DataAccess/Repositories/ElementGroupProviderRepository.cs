/*
 * Serves a fixed table of value providers that map a Revit Element to an int, looked up by string
 * id. The constructor fills the dictionary, so both Get overloads read an already built table and
 * never see it null.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CollectionExtensions;
using ZenveFen.Repository.Repositories.Interfaces;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class ElementGroupProviderRepository : IGetRepositoryWithMaybe<IValueProvider<Element, int>>
    {
        private IDictionary<object, IValueProvider<Element, int>> _valueProviders;
        
        public ElementGroupProviderRepository()
        {
            InitializeAvailableValueProviders();
        }

        public List<IValueProvider<Element, int>> Get()
        {
            // Each call builds a new list from the dictionary values; with the current table it
            // holds two null entries.
            return _valueProviders.Values.ToList();
        }

        /// <summary>
        /// Keys are the strings "1" and "2"; an id that matches neither returns None.
        /// </summary>
        public Maybe<IValueProvider<Element, int>> Get(string id)
        {
            // The dictionary's default comparer compares object keys with string.Equals, so any
            // string equal in value to a key matches, not only the same instance.
            return _valueProviders.ContainsKey(id)
                ? Maybe<IValueProvider<Element, int>>.Some(_valueProviders[id])
                : Maybe<IValueProvider<Element, int>>.None();
        }

        private void InitializeAvailableValueProviders()
        {
            // Both entries are null, so Get(id) can return Some holding null.
            _valueProviders = new Dictionary<object, IValueProvider<Element, int>>
            {
                {"1", null},
                {"2", null}
            };
        }
    }
}
