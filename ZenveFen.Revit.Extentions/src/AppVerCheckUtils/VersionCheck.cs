using System;
using Ac.Server;

namespace ZenveFen.Revit.Extentions.AppVerCheckUtils
{
    /// <summary>
    /// Tells whether a newer build of a tool is published than the one that runs.
    /// </summary>
    public static class VersionCheck
    {
        /// <summary>
        /// Asks the update server for the latest build of the tool and compares it with the running
        /// one (major, minor, build). True when the latest is newer; ver then holds it. Without an
        /// answer (no server, or a version that can't be read) no update is required and ver is
        /// left as it is.
        /// </summary>
        public static bool IsUpdateRequiredForCurrentBuild(string appShortName, ref string ver, string packageId,
            int versionMinor, int versionMajor, int versionBuild)
        {
            string latest;
            try
            {
                latest = UpdateServer.GetLatestVersion(appShortName, packageId);
            }
            catch (Exception)
            {
                return false;
            }

            Version latestVersion;
            if (string.IsNullOrEmpty(latest) || !Version.TryParse(latest, out latestVersion))
                return false;

            if (latestVersion <= new Version(versionMajor, versionMinor, versionBuild))
                return false;

            ver = latest;
            return true;
        }
    }
}
