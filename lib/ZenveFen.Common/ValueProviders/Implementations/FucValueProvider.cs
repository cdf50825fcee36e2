using System;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations
{
    /// <summary>
    /// Gives, for an item, the value that the function returns for it.
    /// </summary>
    public class FucValueProvider<T, TValue> : IValueProvider<T, TValue>
    {
        private readonly Func<T, TValue> _func;

        public FucValueProvider(Func<T, TValue> func)
        {
            _func = func;
        }

        public TValue Provide(T item)
        {
            return _func(item);
        }
    }
}
