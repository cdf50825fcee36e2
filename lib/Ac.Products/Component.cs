using System.Collections.Generic;

namespace Ac.Products
{
    /// <summary>
    /// A component (one add-in tool) of a package, with its named parameters.
    /// </summary>
    public class Component
    {
        public ProductDefinition Definition { get; set; } = new ProductDefinition();

        public string DisplayName { get; set; }

        public List<Parameter> Parameters { get; set; } = new List<Parameter>();
    }
}
