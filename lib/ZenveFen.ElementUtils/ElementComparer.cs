using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Elements are the same when their ids are: one element reached by two routes counts once.
    /// </summary>
    public class ElementComparer<T> : IEqualityComparer<T> where T : Element
    {
        public static readonly ElementComparer<T> Instance = new ElementComparer<T>();

        public bool Equals(T x, T y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            return x != null && y != null && x.Id == y.Id;
        }

        public int GetHashCode(T obj)
        {
            return obj?.Id.IntegerValue ?? 0;
        }
    }
}
