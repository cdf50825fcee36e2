using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZenveFen.ElementUtils.ReflectionUtils
{
    /// <summary>
    /// Settings objects walked and copied through their public properties.
    /// </summary>
    public static class ReflectionUtils
    {
        /// <summary>
        /// Copies every public property and field that the base type declares (its own bases
        /// included) from the source onto the target, so the target keeps only what the derived
        /// type adds.
        /// </summary>
        public static void CopyBaseClassValuesToDerivedClass<TBase, TDerived>(this TBase source, TDerived target) where TDerived : TBase
        {
            if (source == null || target == null) return;

            foreach (var property in typeof(TBase).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0 && property.GetSetMethod() != null)
                {
                    property.SetValue(target, property.GetValue(source));
                }
            }

            foreach (var field in typeof(TBase).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!field.IsInitOnly)
                {
                    field.SetValue(target, field.GetValue(source));
                }
            }
        }

        /// <summary>
        /// Makes the target a copy of the source: every public property that can be written and
        /// every public field of T takes the source's value (the values themselves are shared).
        /// </summary>
        public static void CloneObject<T>(this T target, T source)
        {
            if (source == null || target == null) return;

            foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0 && property.GetSetMethod() != null)
                {
                    property.SetValue(target, property.GetValue(source));
                }
            }

            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!field.IsInitOnly)
                {
                    field.SetValue(target, field.GetValue(source));
                }
            }
        }

        /// <summary>
        /// Every value of type T that the object holds in its public properties, searched through
        /// nested settings objects and collections, each object once.
        /// </summary>
        public static List<T> FindPropertiesOfType<T>(object obj) where T : class
        {
            var found = new List<T>();
            var visited = new HashSet<object>(ReferenceEqualityComparer.Instance);
            Walk(obj, found, visited);
            return found;
        }

        private static void Walk<T>(object obj, List<T> found, HashSet<object> visited) where T : class
        {
            if (obj == null || obj is string || obj.GetType().IsValueType || !visited.Add(obj)) return;

            if (obj is T item)
            {
                found.Add(item);
            }

            if (obj is IEnumerable items)
            {
                foreach (var element in items)
                {
                    Walk(element, found, visited);
                }
                return;
            }

            if (!HoldsSettings(obj.GetType())) return;

            foreach (var property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && !p.PropertyType.IsValueType && p.PropertyType != typeof(string)))
            {
                object value;
                try
                {
                    value = property.GetValue(obj);
                }
                catch
                {
                    continue;
                }
                Walk(value, found, visited);
            }
        }

        /// <summary>
        /// The framework's and the host's own objects hold no settings of the tools.
        /// </summary>
        private static bool HoldsSettings(Type type)
        {
            return type.Namespace == null || !(type.Namespace.StartsWith("System") || type.Namespace.StartsWith("Autodesk.Revit"));
        }

        private class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();

            bool IEqualityComparer<object>.Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
}
