using System.Reflection;

namespace ZenveFen.Utilities
{
    /// <summary>
    /// Copies of objects.
    /// </summary>
    public static class CloneUtils
    {
        /// <summary>
        /// A new object of the same type with the same field values (the objects that the fields
        /// refer to are shared); null for null.
        /// </summary>
        public static T CloneObject<T>(this T source) where T : class
        {
            if (source == null)
            {
                return null;
            }
            var memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return (T)memberwiseClone.Invoke(source, null);
        }
    }
}
