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

        /// <summary>The version as it is shown to the user, e.g. in the files that the tool writes.</summary>
        public string DisplayVersion { get; set; }

        public ParameterCollection Parameters { get; set; } = new ParameterCollection();
    }
}
