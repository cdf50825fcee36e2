namespace Ac.Products
{
    /// <summary>
    /// What identifies a package or a component of the maker's products: its id and the major
    /// version it belongs to.
    /// </summary>
    public class ProductDefinition
    {
        public string Id { get; set; }

        public int VersionMajor { get; set; }
    }
}
