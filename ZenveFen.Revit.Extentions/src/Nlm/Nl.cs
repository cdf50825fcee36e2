using System;
using System.Collections.Generic;
using Ac.Products;
using Ac.Server;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.Extentions.Nlm
{
    /// <summary>
    /// The licence checks of the add-ins' packages: a command goes on only with a licence that the
    /// licence server grants for its package and component.
    /// </summary>
    public static class Nl
    {
        /// <summary>
        /// The licences granted in this session, by package id.
        /// </summary>
        private static readonly Dictionary<string, Licence> HeldLicences = new Dictionary<string, Licence>();

        /// <summary>
        /// Asks the licence server for a licence of the package's component; true only when one is
        /// granted. A refusal is shown to the user.
        /// </summary>
        public static bool CheckLicence(Package package, InstalledPackage installedPackage, Component component, string componentId)
        {
            Licence licence = LicenceServer.RequestLicence(package.Definition.Id + "/" + componentId, Environment.MachineName, Environment.UserName);
            if (licence == null)
            {
                TaskDialog.Show(component.DisplayName, "No licence was granted for " + component.DisplayName + ".");
                return false;
            }

            HeldLicences[package.Definition.Id] = licence;
            return true;
        }

        /// <summary>
        /// Renews the lease of the package's licence at the licence server, so that a licence in
        /// use is not given back to the pool; a licence that the server no longer holds is dropped.
        /// </summary>
        public static void ResetTimer(Package package)
        {
            Licence licence;
            if (HeldLicences.TryGetValue(package.Definition.Id, out licence) && !LicenceServer.RenewLicence(licence))
            {
                HeldLicences.Remove(package.Definition.Id);
            }
        }

        /// <summary>
        /// True when the licence server has a single-user licence for the package (not one taken
        /// from a network pool).
        /// </summary>
        public static bool IsSingle(Package package)
        {
            Licence licence = LicenceServer.RequestLicence(package.Definition.Id, Environment.MachineName, Environment.UserName);
            return licence != null && licence.IsSingle;
        }
    }
}
