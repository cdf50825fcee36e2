/*
 * Loads and saves the settings object that holds the user-chosen configuration folder. Settings
 * are located through GetPath: under the newer library system that is a value from
 * ConfigAppDomain, otherwise it is the fixed folder. When no settings are found, settings from a
 * legacy per-tool folder are migrated and saved at that location, or fresh ones are created.
 */
using System;
using System.IO;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class FramingConfigurationPathConfigUtils
    {
        /// <summary>
        /// withoutTypes is true unless the newer library system is active, and the fixed folder is
        /// passed as the type-specific user folder.
        /// </summary>
        public static ConfigurationPathConfig GetPathSettings()
        {
            var usersTypeSpecificFolder = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolderNotChanging();
            var path = GetPath();
            var withoutTypes = !GLOBAL_STATE.IsNew2020LibrarySystem();
            var ret = ConfigurationPathConfig.GetSettingsFramingTools(withoutTypes, usersTypeSpecificFolder, path);

            //Пытаемся перейти из старой версии, когда у каждого типа свое собственное пользовательское имя. Сейчас только актуально для стен из дерева!!
            if (ret == null) ret = TryToMigrateWoodWallSettingsFromOldFolder(GetOldFolderName());
            return ret;
        }

        /// <summary>
        /// The first matching tool flag picks the legacy folder name, so IsRalvolixTool takes
        /// precedence over the rest and wood wall is tested before steel wall. If nothing matches,
        /// an empty name is returned.
        /// </summary>
        private static string GetOldFolderName()
        {
            if (GLOBAL_STATE.IsRalvolixTool) return "--Invalid--";
            if (GLOBAL_STATE.IsWoodWall()) return "Wall+2015 Configurations";
            if (GLOBAL_STATE.IsWall() && GLOBAL_STATE.IsSteelTool()) return "Wall+M2015 Configurations";
            if (GLOBAL_STATE.IsWoodFloor()) return "Floor+2015 Configurations";
            if (GLOBAL_STATE.IsFloor() && GLOBAL_STATE.IsSteelTool()) return "Floor+M2015 Configurations";
            if (GLOBAL_STATE.IsFloor() && GLOBAL_STATE.IsConcreteTool()) return "Floor+C2015 Configurations";
            if (GLOBAL_STATE.IsRoof() && GLOBAL_STATE.IsWoodTool()) return "Roof+2015 Configurations";
            if (GLOBAL_STATE.IsRoof() && GLOBAL_STATE.IsSteelTool()) return "Roof+M2015 Configurations";

            return "";
        }

        /// <summary>
        /// Legacy settings are read from &lt;AppData&gt;\&lt;tool folder&gt;\&lt;oldFolder&gt; with
        /// withoutTypes false. If found, they are pointed at the current path and persisted there;
        /// otherwise new settings with withoutTypes true are created.
        /// </summary>
        private static ConfigurationPathConfig TryToMigrateWoodWallSettingsFromOldFolder(string oldFolder)
        {
            var path0 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ApplicationData.GetToolNameFolderName(), oldFolder);
            var oldRet = ConfigurationPathConfig.GetSettingsFramingTools(false, "", path0);
            var path = GetPath();

            if (oldRet != null)
            {
                oldRet.SetExternalConfigurationPath(path);
                oldRet.Persist(path);
                return oldRet;
            }
            return ConfigurationPathConfig.GetSettingsFramingTools(true, ConfigurationRepositoryPathUtils.GetPathToCommonToolFolderNotChanging(), path);
        }

        private static string GetPath()
        {
            return GLOBAL_STATE.IsNew2020LibrarySystem()
                ? ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsC6.SpecialFolderForUserSpecificFiles", String.Empty)
                : ConfigurationRepositoryPathUtils.GetPathToCommonToolFolderNotChanging();
        }

        /// <summary>
        /// Exceptions from setting or persisting are swallowed, so callers get no sign of a failed
        /// save.
        /// </summary>
        public static void SetPath(ConfigurationPathConfig pathSettings, string path)
        {
            try
            {
                pathSettings.SetPath(path);
                pathSettings.Persist(GetPath());

            }
            catch { }

        }
    }
}
