using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.ValueProviders.Implementations
{
    /// <summary>
    /// Provides one of the two values it was made with, by a flag: the first for true, the second
    /// for false (the first for both when it was made with one).
    /// </summary>
    public class QuickProviderByBool<T> : IValueProvider<bool, T>
    {
        private readonly T _valueIfTrue;
        private readonly T _valueIfFalse;

        public QuickProviderByBool(T value) : this(value, value)
        {
        }

        public QuickProviderByBool(T valueIfTrue, T valueIfFalse)
        {
            _valueIfTrue = valueIfTrue;
            _valueIfFalse = valueIfFalse;
        }

        public T Provide(bool flag)
        {
            return flag ? _valueIfTrue : _valueIfFalse;
        }
    }
}
