using System.Collections.Generic;

namespace ZenveFen.Revit.InsertExtensions.Common.EqualityComparers
{
    /// <summary>
    /// Compares as the type itself does (Equals and GetHashCode).
    /// </summary>
    public class DefaultEqualityComparer<T> : IEqualityComparer<T>
    {
        public bool Equals(T x, T y)
        {
            return EqualityComparer<T>.Default.Equals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return EqualityComparer<T>.Default.GetHashCode(obj);
        }
    }
}
