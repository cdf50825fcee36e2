/*
 * Start-up and teardown helpers for framing commands, all working on process-wide static state.
 * InitalizeAppDomain clears the global cache and sets framing flags. It also registers the
 * component and its library paths in ConfigAppDomain, picks metric or imperial prefixes from the
 * document's display units and prepares the user settings folders. InitAndStartTransaction opens a
 * transaction group and a transaction with the framing failure handling attached, and
 * SetOptimizationFlags switches performance-related globals. CommandEndedActions clears the static
 * document, caches and parameter persistor and hides progress when a command ends; until then, the
 * static state set here affects every later call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Library;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Cache;
using ZenveFen.Utilities;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.Revit.WPFStyles.Converters.tmp;
using Ac.Mui;
using Ac.Products;
using Ac.ProgressBar;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bindings;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.StartUp
{
    /// <summary>
    /// A static class with methods that will be called in the FramingStartup class by derived classes.
    /// </summary>
    public static class FramingStartupUtils
    {
        /// <summary>
        /// Returns the full library path for the document's display unit system. The installed
        /// library root and the full path are also stored in ConfigAppDomain, each with a trailing
        /// backslash. The cache is cleared first so nothing from a previous command survives.
        /// </summary>
        public static string InitalizeAppDomain(Document doc, string toolFolderName, string helpUrl, Component component, InstalledComponent installedComponent)
        {
            GlobalCache.CacheManager.Clear();

            UniqueComparer.IsFramingTool = true;

            GLOBAL_SETTINGS.UseFramingDimensioningSystem = true;

            ConfigAppDomain.InitAppDomain(Localization.Language, Properties.Resources.ApplicationData_ProductC6, toolFolderName, helpUrl, component.DisplayName);

            ConfigAppDomain.SetComponentName(component.DisplayName);

            ConfigAppDomain.SetValue("ApplicationData_SubProductC6_HACK", Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), "Workshop Configurations"));

            var libPath = LibraryUtilities.GetLibraryLocation(doc.DisplayUnitSystem, LibraryUtilities.GetInstalledLibraryLocation(installedComponent.LibraryLocation), false);

            InitalizeLibraryTypeByMetricImperial(doc);

            ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsC6.LibraryPathFull", libPath + "\\");
            ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsC6.LibraryPath", LibraryUtilities.GetInstalledLibraryLocation(installedComponent.LibraryLocation) + "\\");

            // The major version is prefixed with "20", so the user settings folder becomes
            // "<display name> 20<major> User Settings".
            var version = component.Definition.VersionMajor;
            InitUserSpecificFolders("20" + version);

            BoolToVisibleOrHidden f = new BoolToVisibleOrHidden();

            return libPath;
        }
        /// <summary>
        /// Settings live in a versioned folder. If that folder is missing but the unversioned
        /// "&lt;display name&gt; User Settings" folder exists, its contents are copied over
        /// recursively, so existing settings carry into the new version. Both paths stored at the
        /// end are the ones computed before any folder was created.
        /// </summary>
        private static void InitUserSpecificFolders(string toolsRevitVersionYears)
        {
            var displayName = ConfigAppDomain.GetComponentDisplayName() + " " + toolsRevitVersionYears + " User Settings";

            var windowSettingsFolder = Path.Combine(displayName, "Window Settings");
            var specialFolderForUserSpecificFilesWindowSettings =
            ApplicationData.GetApplicationDataAndToolFolder(windowSettingsFolder, false);

            var specialFolderForUserSpecificFiles = ApplicationData.GetApplicationDataAndToolFolder(displayName, false);

            if (!InputOutputUtilities.DirectoryExists(specialFolderForUserSpecificFiles))
            {
                var specialFolderForUserSpecificFilesOld = ApplicationData.GetApplicationDataAndToolFolder(ConfigAppDomain.GetComponentDisplayName() + " User Settings", false);

                if (InputOutputUtilities.DirectoryExists(specialFolderForUserSpecificFilesOld))
                {
                    // Copy files from old location to new
                    InputOutputUtilities.CreateDirectory(specialFolderForUserSpecificFiles);
                    InputOutputUtilities.CopyDirectoryAndSubDirectories(specialFolderForUserSpecificFilesOld, specialFolderForUserSpecificFiles, true, "*.*");
                }
            }

            // The same two folders are requested again with the flag set to true, after any
            // migration copy has run.
            ApplicationData.GetApplicationDataAndToolFolder(windowSettingsFolder, true);
            ApplicationData.GetApplicationDataAndToolFolder(displayName, true);

            ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsC6.SpecialFolderForUserSpecificFiles", specialFolderForUserSpecificFiles);
            ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsC6.SpecialFolderForUserSpecificFiles.Window", specialFolderForUserSpecificFilesWindowSettings);
        }
        /// <summary>
        /// Only DisplayUnit.IMPERIAL selects "Imperial" and "I"; any other unit system falls to
        /// "Metric" and "M". A null document leaves the previous global values untouched.
        /// </summary>
        public static void InitalizeLibraryTypeByMetricImperial(Document doc)
        {
            if (doc != null)
            {
                if (doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                {
                    GLOBAL_PARAMETERS.CONF_PREFIX = "Imperial";
                    GLOBAL_PARAMETERS.CONF_PREFIX_SHORT = "I";
                    GLOBAL_PARAMETERS.DUT = doc.DisplayUnitSystem;
                    ConfigAppDomain.SetComponentLibraryUnitType("Imperial");
                }
                else
                {
                    GLOBAL_PARAMETERS.CONF_PREFIX = "Metric";
                    GLOBAL_PARAMETERS.CONF_PREFIX_SHORT = "M";
                    GLOBAL_PARAMETERS.DUT = doc.DisplayUnitSystem;
                    ConfigAppDomain.SetComponentLibraryUnitType("Metric");
                }
            }
        }
        /// <summary>
        /// The caller gets both objects through the ref parameters and must end the transaction and
        /// the group. The group is started before the transaction so the transaction belongs to it.
        /// The failure options are set before Start and also published to
        /// GlobalTransaction.FailOpt.
        /// </summary>
        public static FailureHandlingOptions InitAndStartTransaction(UIDocument uiDoc, ref TransactionGroup transGroup,
            ref Transaction tr, string transactionName, string action, string toolDisplayName)
        {
            // Prevent Revit from throwing an irritating loadfamily error
            new CustomLoadFamilyDefaultPath(
                uiDoc.Application.Application).Remove();

            transGroup = new TransactionGroup(
                uiDoc.Document);

            // Start the transaction group
            transGroup.Start(toolDisplayName);

            tr = new Transaction(
                uiDoc.Document);

            // Setup options
            FailureHandlingOptions failOpt = GetFailureHandlingOptions(tr);

            tr.SetFailureHandlingOptions(failOpt);

            tr.Start(transactionName);

            GlobalTransaction.FailOpt = failOpt;

            return failOpt;
        }
        public static FailureHandlingOptions GetFailureHandlingOptions(Transaction tr)
        {
            FailureHandlingOptions failOpt = tr.GetFailureHandlingOptions();

            return InitFailureHandlingOptions(failOpt);
        }
        public static FailureHandlingOptions InitFailureHandlingOptions(FailureHandlingOptions failOpt)
        {
            failOpt.SetFailuresPreprocessor(new FramingFailuresPreprocessor());

            // Failures are cleared after a rollback, so they are not reported once the changes are
            // undone.
            failOpt.SetClearAfterRollback(true);

            return failOpt;
        }
        /// <summary>
        /// Unlike the same call in InitAndStartTransaction, any exception from Revit here is caught
        /// and discarded.
        /// </summary>
        public static void SetFailureHandlingOptions(Transaction tr, FailureHandlingOptions failOpt)
        {
            try
            {
                tr.SetFailureHandlingOptions(failOpt);
            }
            catch
            {
            }
        }
        public static void SetOptimizationFlags()
        {
            GLOBAL_SETTINGS.TRY_TO_REFRESH_AFTER_ASSIGNING_CURVE = false;

            // Turning this on is what lets ElementGroupParameterPersistor.SetParameterValue store
            // values; with it off, that method does nothing.
            GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE = true;

            GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_REFRESH = true;

            GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_SET_EXTENDED = false;

            // !!!! big performance impact

            GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_DISSALLOW_JOINS = false;

            // Doesn't have any seeable performance impact
            OpeningProfilesUtilities.OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK = true;

            ZenveFen.GeometryAnalyzer.Analyzers.BaseProfileManager.OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK = true;

            GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_CENTER_PARAMETRS = false;

            GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_SECTION_ROTATION_PARAMETER = false;

            GlobalTransaction.OPTIMIZATION_DISABLE_COMMIT = false;
        }
        public static string GetMainLibraryFilesLocation()
        {
            return Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "Library", LoadFramingTypesFromLibraryService.MainFamilies);
        }
        /// <summary>
        /// Wood walls use the gravity point and grid family subfolder of the library; every other
        /// case falls back to the main families location.
        /// </summary>
        public static string GetWorkshopGridAndGravityPointMainLibraryFilesLocation()
        {
            if (GLOBAL_STATE.IsWoodWall())
            {
                return Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "Library", LoadFramingTypesFromLibraryService.GravityPointAndGridFamilies);
            }
            else
            {
                return GetMainLibraryFilesLocation();
            }
        }
        /// <summary>
        /// All steps share one try block, so an exception in any reset skips the steps after it,
        /// including hiding the progress bar.
        /// </summary>
        public static void CommandEndedActions()
        {
            try
            {
                // Clear out the cache
                GLOBAL_SETTINGS.SetStaticDocument(null);

                GLOBAL_SETTINGS.GlobalBeamsCache = null;

                GLOBAL_SETTINGS.GlobalDetailsStatic = null;

                GLOBAL_STATE.ResetParameterPersistor();

                GLOBAL_STATE.CreateAssemblyCalback = null;

                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }
            catch
            {
            }
        }

    }
}
