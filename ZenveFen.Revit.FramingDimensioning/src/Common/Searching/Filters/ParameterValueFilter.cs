/*
 * Tests an item by the string value of a parameter taken from it: the parameter function picks the
 * Parameter, and its AsString result goes to the wrapped object filter.
 */
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Revit.FramingDimensioning.Common.Searching.Filters;
using Autodesk.Revit.DB;
using System;

namespace ZenveFen.Revit.FramingDimensioning.Common.Searching.Filters
{
    public class ParameterValueFilter<T> : IFilter<T>
    {
        private IFilter<object> _filter;
        private Func<T, Parameter> _parameterProvider;

        public string Name { get; set; }

        public string Guid { get; set; }

        public ParameterValueFilter(IFilter<object> filter, Func<T, Parameter> parameterProvider)
        {
            _filter = filter;
            _parameterProvider = parameterProvider;
        }

        public bool Belongs(T item)
        {
            // The parameter function must return a non-null Parameter, because AsString is called
            // on it directly.
            return _filter.Belongs(_parameterProvider(item).AsString());
        }

        public void Reset()
        { }
    }
}
