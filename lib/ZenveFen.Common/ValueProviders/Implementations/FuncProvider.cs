using System;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations
{
    /// <summary>
    /// Gives the value that the function returns, asked anew at each call.
    /// </summary>
    public class FuncProvider<T> : IProvider<T>
    {
        private readonly Func<T> _func;

        public FuncProvider(Func<T> func)
        {
            _func = func;
        }

        public T Provide()
        {
            return _func();
        }
    }
}
