// Stands in for the maker's licence server, which the product's licence checks ask for a licence
// (ZenveFen.Revit.Extentions: LicencingManager.LaunchProtectedTool and Nlm.Nl). This stand-in holds
// no licence and grants none: it refuses every request.
namespace Ac.Server
{
    public static class LicenceServer
    {
        /// <summary>
        /// Asks for a licence of the product (a package, component or protected tool id) for this
        /// user on this machine. Returns the licence granted, or null when the request is refused;
        /// here every request is refused.
        /// </summary>
        public static Licence RequestLicence(string productId, string machineName, string userName)
        {
            return null;
        }

        /// <summary>
        /// Renews the lease of a licence that the server granted; false when the server no longer
        /// holds it. This stand-in granted none, so it holds none.
        /// </summary>
        public static bool RenewLicence(Licence licence)
        {
            return false;
        }
    }
}
