using System.Collections.Generic;

namespace Ac.Products
{
    /// <summary>
    /// A component (tool) of a product, with its named parameters.
    /// </summary>
    public class Component
    {
        public List<Parameter> Parameters { get; set; } = new List<Parameter>();
    }
}
