namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    /// <summary>
    /// The configurations of the smart details: where they are kept.
    /// </summary>
    public class ConfigManagerSettings
    {
        public const string SmartDetailsConfigurationsFolderName = "SmartDetails Configurations";

        /// <summary>
        /// The folder of the configurations that the path settings name: the personal one where it
        /// is on and set, else the shared one where that is on and set, else the personal default.
        /// </summary>
        public static string GetConfigurationPath()
        {
            var settings = ConfigurationPathConfig.GetSettings();
            if (settings.Personal && !string.IsNullOrWhiteSpace(settings.PersonalPath))
                return settings.PersonalPath;
            if (settings.Shared && !string.IsNullOrWhiteSpace(settings.SharedPath))
                return settings.SharedPath;
            return new ConfigurationPathConfig().PersonalPath;
        }
    }
}
