/*
 * Wraps one fixed element as a provider, returning the same instance, null included, on every
 * Provide call.
 */
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations.Elements
{
    /// <summary>
    /// Provides the element it was made with.
    /// </summary>
    public class ElementProvider<T> : IProvider<T> where T : Element
    {
        private readonly T _element;

        public ElementProvider(T element)
        {
            _element = element;
        }

        public T Provide()
        {
            return _element;
        }
    }
}
