namespace Ac.Products
{
    /// <summary>
    /// A package as it is installed on this machine.
    /// </summary>
    public class InstalledPackage
    {
    }
}
