/*
 * Reads the last used configuration from the first stored AppSettings entry, as a name through
 * IProvider<string> or as an id through IProvider<Guid>.
 */
using System;
using System.Linq;

using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Application;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class LastConfigurationInfoProvider : IProvider<string>, IProvider<Guid>
    {
        private IGetRepositoryWithMaybe<AppSettings> _appSettingsRepository;

        public LastConfigurationInfoProvider(IGetRepositoryWithMaybe<AppSettings> appSettingsRepository)
        {
            _appSettingsRepository = appSettingsRepository;
        }

        /// <summary>
        /// With no stored settings, the name is an empty string.
        /// </summary>
        public string Provide()
        {
            var appSettings = GetAppSettings();

            return appSettings != null
                ? appSettings.LastUsedConfigurationName
                : "";
        }

        /// <summary>
        /// Explicit implementation, so callers must hold the object as IProvider&lt;Guid&gt; to get
        /// the id. With no stored settings, it returns Guid.Empty.
        /// </summary>
        Guid IProvider<Guid>.Provide()
        {
            var appSettings = GetAppSettings();

            return appSettings != null
                                       ? appSettings.LastUsedConfiguration
                                       : Guid.Empty;
        }

        /// <summary>
        /// Only the first entry is used; any further entries are ignored.
        /// </summary>
        private AppSettings GetAppSettings()
        {
            return _appSettingsRepository.Get()
                                             .FirstOrDefault();
        }
    }
}
