/*
 * Resolves the folders that hold framing, shop drawing and dimensioning configurations, and lets
 * the user choose that location in a dialog. A fixed folder under the user's application data is
 * created on demand. The main tool folder is the user-chosen path from
 * FramingConfigurationPathConfigUtils, falling back to the fixed folder; in truss mode the fixed
 * folder is used directly. Every configuration subfolder is combined under that main folder.
 */
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Ac.Mui;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using ApplicationData = ZenveFen.Utilities.AppDomainUtils.ApplicationData;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ConfigurationRepositoryPathUtils
    {
        //========================================
        //Выбор папки хранения конфигурационой
        //========================================

        public static void ConfigurePath(string formCaption)
        {
            // The dialog is bound to the path settings loaded from
            // FramingConfigurationPathConfigUtils, and ShowDialog below blocks until it closes.
            var sor = new ConfigurePaths(ConfigAppDomain.GetHelpUrl(""))
            {
                Icon = new BitmapImage(
                    new System.Uri(
                        "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Classes/Assembly/TemplateProject/Resources/FileLocation_16x16.png",
                        System.UriKind.RelativeOrAbsolute)),
                DataContext = FramingConfigurationPathConfigUtils.GetPathSettings(),
                Title = formCaption,
                groupBox1 = {Header = Localization.GetString("labelSelectWhereToStoreFramingConfigFiles")}
            };

            sor.ShowDialog();
        }


        /// <summary>
        /// Truss mode uses the tool folder from ApplicationData; otherwise the path is
        /// &lt;AppData&gt;\&lt;tool folder&gt;\&lt;CommonSettingFolderName&gt;. User path settings
        /// are not read here, and the folder is created if absent, so callers get an existing
        /// directory.
        /// </summary>
        public static string GetPathToCommonToolFolderNotChanging()
        {
            string path;
            if (GLOBAL_PARAMETERS.IsTruss)
            {
                path = ApplicationData.GetApplicationDataAndToolFolder();
            }
            else
            {
                var toolName = ApplicationData.GetToolNameFolderName();

                var v = ApplicationData.GetFolderNameInFolder(toolName, System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                    ApplicationData.FileExistsAction.DoNothing);

                path = ApplicationData.GetFolderNameInFolder(GLOBAL_STATE.CommonSettingFolderName, v, ApplicationData.FileExistsAction.DoNothing);
            }

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// A null stored path is replaced by the fixed folder, which is also persisted through
        /// SetPath.
        /// </summary>
        public static string GetFramingToolsMainToolFolder()
        {
            if (GLOBAL_PARAMETERS.IsTruss)
            {
                return GetPathToCommonToolFolderNotChanging();
            }

            var pathSettings = FramingConfigurationPathConfigUtils.GetPathSettings();
            var path = pathSettings.GetPath();

            if (path == null)
            {
                path = GetPathToCommonToolFolderNotChanging();
                FramingConfigurationPathConfigUtils.SetPath(pathSettings, path);
            }
            return path;
        }

        public static string GetPathToFramingConfigurations()
        {
            return Path.Combine(GetPathToFramingConfigurationsMainFolder(), GLOBAL_PARAMETERS.CONF_PREFIX);
        }

        private static string GetPathToFramingConfigurationsMainFolder()
        {
            return Path.Combine(GetPathToCommonToolFolder(), "Framing Configurations");
        }

        /// <summary>
        /// Example: with main folder R the result is R\Shop Drawing Configurations\Shop Drawing
        /// Configurations\&lt;CONF_PREFIX&gt;.
        /// </summary>
        public static string GetPathToShopDrawingConfigurationsMainFolder()
        {
            return Path.Combine(GetPathToCommonToolFolder(), "Shop Drawing Configurations",
                "Shop Drawing Configurations", GLOBAL_PARAMETERS.CONF_PREFIX);
        }

        public static string GetPathToFrameDimensioningConfigurationsMainFolder()
        {
            return Path.Combine(GetPathToCommonToolFolder(), "Shop Drawing Configurations",
                "Dimensioning Configurations", GLOBAL_PARAMETERS.CONF_PREFIX);
        }

        public static string GetPathToCommonToolFolder()
        {
            return GetFramingToolsMainToolFolder();
        }

        /// <summary>
        /// Removes the fixed folder recursively, not the user-chosen one. The call above creates
        /// the folder first if it is missing, and any failure is ignored.
        /// </summary>
        public static void DeleteDefaultFramingConfigurationsFolder()
        {
            try
            {
                var v = GetPathToCommonToolFolderNotChanging();
                Directory.Delete(v, true);
            }
            catch { }
        }
    }
}
