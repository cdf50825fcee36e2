using Ac.Products;

namespace ZenveFen.Revit.SortAndCope
{
    /// <summary>
    /// The package that Sort and Cope is sold and licensed in, as the licence check asks for it.
    /// </summary>
    public static class CurrentPackage
    {
        public static Package Package = new Package
        {
            Definition = new ProductDefinition { Id = "ZenveFen.Revit.SortAndCope", VersionMajor = 1 }
        };

        public static InstalledPackage InstalledPackage = new InstalledPackage();
    }
}
