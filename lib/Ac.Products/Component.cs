namespace Ac.Products
{
    /// <summary>
    /// A component (one add-in tool) of a package.
    /// </summary>
    public class Component
    {
        public ProductDefinition Definition { get; set; } = new ProductDefinition();

        public string DisplayName { get; set; }
    }
}
