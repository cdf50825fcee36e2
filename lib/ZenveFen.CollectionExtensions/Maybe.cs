using System;

namespace ZenveFen.CollectionExtensions
{
    /// <summary>
    /// A value that may be missing. Value throws when there is none.
    /// </summary>
    public struct Maybe<T>
    {
        private readonly T _value;

        private Maybe(T value)
        {
            _value = value;
            HasValue = true;
        }

        public static Maybe<T> Some(T value) => new Maybe<T>(value);

        public static Maybe<T> None() => new Maybe<T>();

        public bool HasValue { get; }

        public T Value => HasValue ? _value : throw new InvalidOperationException("Maybe has no value.");
    }
}
