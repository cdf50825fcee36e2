/*
 * Supplies a repository of custom join view models whose storage path is built from a folder name,
 * with instances obtained through CacheManager keyed by that name. The factory passed to
 * CacheManager is the only way to construct one. After all configurations are read, each item's
 * types are checked against the last seen types filter of the global beams cache, and then the
 * base handling runs.
 */
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Repositories.Implementations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;
using System.IO;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel {
    public class CachedCustomJoinVmRepository : GenericRepository<CustomJoinVm> {

        private readonly string _folderName;

        /// <summary>
        /// Private, so callers must go through GetCachedRepository; _folderName is assigned before
        /// Init runs.
        /// </summary>
        private CachedCustomJoinVmRepository(string folderName) : base(false) {
            this._folderName = folderName;
            Init();
        }

        public static CachedCustomJoinVmRepository GetCachedRepository(string folderName) {
            CachedCustomJoinVmRepository repo = CacheManager.Get(folderName,
                () => new CachedCustomJoinVmRepository(folderName));

            return repo;
        }

        protected override IEnumerable<DeserializedObjectFromFile<CustomJoinVm>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<CustomJoinVm>> configs) {
            try {
                // The filter is null when GlobalBeamsCache is null; any exception during checking
                // is swallowed, so configurations still reach the base handler.
                TypesChecker tc = new TypesChecker(GLOBAL_SETTINGS.GlobalBeamsCache?.LastSeenTypesFilter);

                foreach (var c in configs) {
                    TemporalyFindTypesByIdCustomConnectionHelper.CheckTypes(c.Item, tc);
                }
            } catch {
            }

            return base.OnAllConfigurationsWasReadFromRepository(configs);
        }


        public override string GetPath() {
            // Example: folder name "Wall" gives <main tool
            // folder>\CustomFramingJoins\Wall\<CONF_PREFIX>.
            var folder = Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(),
                "CustomFramingJoins", _folderName,
                GLOBAL_PARAMETERS.CONF_PREFIX);

            return folder;
        }
    }
}
