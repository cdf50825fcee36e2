/*
 * Gives the smart details windows their texts from the embedded ResourceSmartDetails resources
 * through one shared ResourceManager.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Resources {
    using System.Resources;

    /// <summary>
    /// The texts of the smart details windows (ResourceSmartDetails.resx).
    /// </summary>
    internal class ResourceSmartDetails {

        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager {
            get {
                // The manager is created on first use, and the name passed to it must be the full
                // name of the embedded resource for lookups to find it.
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Resources.ResourceSmartDetails", typeof(ResourceSmartDetails).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
