// Stands in for the maker's update server, which the product's update check
// (ZenveFen.Revit.Extentions.AppVerCheckUtils.VersionCheck) asks for the latest build of a tool.
// This stand-in reaches no network, so it knows of no build.
namespace Ac.Server
{
    public static class UpdateServer
    {
        /// <summary>
        /// The latest published version of the tool ("major.minor.build"), or null when it is not
        /// known; here it is never known.
        /// </summary>
        public static string GetLatestVersion(string appShortName, string packageId)
        {
            return null;
        }
    }
}
