using Ac.Products;

namespace ZenveFen.CncWood
{
    /// <summary>
    /// The package that the CNC Exporter is sold and licensed in, and the CNC Exporter component of it:
    /// its id names the ribbon panel, its name titles the dialogs and the exported files.
    /// </summary>
    public static class CurrentPackage
    {
        public static Package Package = new Package
        {
            Definition = new ProductDefinition { Id = "ZenveFen.CncWood", VersionMajor = 1 }
        };

        public static Component Component = new Component
        {
            Definition = new ProductDefinition { Id = "CncExporter", VersionMajor = 1 },
            DisplayName = "CNC Exporter",
            DisplayVersion = "1.0"
        };
    }
}
