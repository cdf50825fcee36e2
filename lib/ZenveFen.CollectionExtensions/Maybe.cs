using System;

namespace ZenveFen.CollectionExtensions
{
    /// <summary>
    /// A value that may be missing; Some of null is the same as None.
    /// </summary>
    public class Maybe<T>
    {
        private readonly T _value;

        private Maybe(T value)
        {
            _value = value;
        }

        public static Maybe<T> Some(T value)
        {
            return new Maybe<T>(value);
        }

        public static Maybe<T> None()
        {
            return new Maybe<T>(default(T));
        }

        public bool HasValue => _value != null;

        /// <summary>
        /// The value, or the default of T when there is none.
        /// </summary>
        public T Value => _value;

        /// <summary>
        /// Runs the action with the value when there is one.
        /// </summary>
        public void Do(Action<T> action)
        {
            if (HasValue)
            {
                action(_value);
            }
        }
    }
}
