/*
 * Refreshes custom connections that are flagged to stay linked to a saved configuration, right
 * after a frame or one of its configuration objects has been deserialized. The four public
 * handlers all pass their object to one private method. That method returns at once if the global
 * link setting is off. It finds the flagged connections by reflection, loads the configuration
 * each one names from a cached repository, and copies that configuration's items and types back
 * into the same connection object. Any exception is swallowed, so on failure the connections keep
 * their deserialized content.
 */
using ZenveFen.ElementUtils.ReflectionUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers
{
    public static class CustomConnectionLinkToConfiguration
    {
        public static void OnFrameDeserialized(DataClasses.TotalFrame frame)
        {
            OnFrameOrFrameConfigurationDeserialized(frame);
        }

        public static void OnFrameConfigurationDeserialized(DataClasses.DefaultConfig.FrameConfigurationInfo frameConfig)
        {
            OnFrameOrFrameConfigurationDeserialized(frameConfig);
        }

        public static void OnOpeningConfigurationDeserialized(DataClasses.DefaultConfig.OpeningModel.Configurations.FrameInfoOpeningConfig openingConfig)
        {
            OnFrameOrFrameConfigurationDeserialized(openingConfig);
        }

        public static void OnJoinedOpeningConfigurationDeserialized(DataClasses.Opening.OpeningModel.JoinedOpeningConfig openingConfig)
        {
            OnFrameOrFrameConfigurationDeserialized(openingConfig);
        }

        private static void OnFrameOrFrameConfigurationDeserialized(object frameOrFrameConfig)
        {
            if (!GLOBAL_SETTINGS.EnableLinkToConfiguration) return;


            try
            {
                var linkedCustomConnections = GetLinkedCustomConnections(frameOrFrameConfig);

                // Linked
                if (linkedCustomConnections.Any())
                {
                    // Connections are grouped by the folder name derived from their Identity, so
                    // each folder's cached repository is fetched only once per object.
                    foreach (var linkedCustomConnectionGrouped in linkedCustomConnections
                                 .GroupBy(x => CustomJoinVmRepository.GetConfigurationFolderName(x?.Identity)))
                    {
                        var configurationRepository =
                            CachedCustomJoinVmRepository.GetCachedRepository(linkedCustomConnectionGrouped.Key);

                        foreach (var linkedCustomConnection in linkedCustomConnectionGrouped)
                        {
                            var linkedCustomConfiguration =
                                configurationRepository.GetConfiguration(linkedCustomConnection.ConfigurationName);

                            // A configuration name that the repository does not know leaves that
                            // connection exactly as it was deserialized.
                            if (linkedCustomConfiguration != null)
                            {
                                CustomJoinVmRepository.InitAfterDeserialize(linkedCustomConfiguration,
                                    linkedCustomConnection.Identity);
                                // The connection is passed as both target and type lookup. Its
                                // LinkWithConfiguration flag is therefore kept, and any
                                // configuration items without a type get the types it already
                                // held. This works because the converter reads the lookup's items
                                // before it replaces the target's Items collection.
                                CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(
                                    linkedCustomConfiguration, linkedCustomConnection, linkedCustomConnection);
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns only the reflected connection properties whose LinkWithConfiguration is true;
        /// the list is empty when there are none.
        /// </summary>
        private static System.Collections.Generic.List<CustomConnectionBaseBase> GetLinkedCustomConnections(
            object frameOrFrameConfig)
        {
            var result = new System.Collections.Generic.List<CustomConnectionBaseBase>();

            var customConnections =
                ReflectionUtils.FindPropertiesOfType<CustomConnectionBaseBase>(frameOrFrameConfig);

            foreach (var customConnection in customConnections)
            {
                if (customConnection.LinkWithConfiguration)
                {
                    result.Add(customConnection);
                }
            }

            return result;
        }
    }
}
