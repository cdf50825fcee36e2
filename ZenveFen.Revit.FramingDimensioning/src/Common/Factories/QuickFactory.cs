/*
 * Adapts a delegate to IFactory: Create passes the helper to the function given at construction
 * and returns its result unchanged.
 */
using System;

namespace ZenveFen.Revit.FramingDimensioning.Common.Factories
{
    public class QuickFactory<T, THelper> : IFactory<T, THelper>
    {
        private Func<THelper, T> _factoryFunc;

        public QuickFactory(Func<THelper, T> factoryFunc)
        {
            _factoryFunc = factoryFunc;
        }

        public T Create(THelper helper)
        {
            return _factoryFunc(helper);
        }
    }
}
