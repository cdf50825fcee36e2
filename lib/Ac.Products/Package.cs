namespace Ac.Products
{
    /// <summary>
    /// A package of the maker's products (the add-ins that are sold and licensed together).
    /// </summary>
    public class Package
    {
        public ProductDefinition Definition { get; set; } = new ProductDefinition();

        public int VersionMinor { get; set; }

        public int VersionBuild { get; set; }

        public ParameterCollection Parameters { get; set; } = new ParameterCollection();
    }
}
