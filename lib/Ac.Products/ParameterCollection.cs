using System.Collections.Generic;

namespace Ac.Products
{
    /// <summary>
    /// The named values of a package or a component.
    /// </summary>
    public class ParameterCollection : List<Parameter>
    {
        /// <summary>
        /// The value stored under the key, or null when the key has no value.
        /// </summary>
        public string GetValue(string key)
        {
            return Find(x => x.Key == key)?.Value;
        }
    }
}
