namespace Ac.Products
{
    /// <summary>
    /// A component as it is installed on this machine: where its library of families was put.
    /// </summary>
    public class InstalledComponent
    {
        public string LibraryLocation { get; set; }
    }
}
