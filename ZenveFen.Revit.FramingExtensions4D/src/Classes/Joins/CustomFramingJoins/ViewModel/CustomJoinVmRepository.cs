/*
 * Manages the saved custom framing join configurations for one join identity, stored as XML files
 * under a folder derived from that identity. GetCustomJoinRepository sets the identity, loads the
 * folder, and makes sure at least one configuration exists. If the folder is empty, it first tries
 * migrating configurations from the shared T folder and otherwise saves a built-in default. Path
 * resolution creates missing folders as it goes. On first creation it copies legacy XML files into
 * Metric/Imperial subfolders and, when separation by frame type is on, into per-frame-type
 * folders. Every configuration read from disk gets its identity and any missing trimmer data
 * filled in before use.
 */
using ZenveFen.Common.UI;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.ElementExtentions;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Implementations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.WPFStyles;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Utilities;
using ZenveFen.CollectionExtensions;
using Ac.WpfControls;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    /// <summary>
    /// Repository of CustomJoinVm configurations whose folder is chosen by Identity. Instances come
    /// only from GetCustomJoinRepository, because the constructor is private.
    /// </summary>
    public class CustomJoinVmRepository : GenericRepository<CustomJoinVm>
    {
        /// <summary>
        /// The name the seeding logic looks for to decide whether a default configuration is
        /// already present after migration.
        /// </summary>
        public static string DefaultConfigurationName = "Default Configuration";
        /// <summary>
        /// Drives the storage folder through GetPath and is stamped onto every configuration read
        /// from disk.
        /// </summary>
        public CustomJoinTypeIdentity Identity { get; set; }

        /// <summary>
        /// Maps each frame type to its subfolder name, read in both directions by
        /// GetFrameTypeFolderName and GetFrameTypeFromFolderName. The reverse lookup returns the
        /// first matching value, so the names must stay distinct.
        /// </summary>
        public static Dictionary<ConfigurationType, string> FolderNames = new Dictionary<ConfigurationType, string>
        {
            { ConfigurationType.NONE, "-- None --" },
            { ConfigurationType.Batting, "Batten" },
            { ConfigurationType.SecondaryFrame, "Secondary Frame" },
            { ConfigurationType.Siding, "Horizontal Siding" },
            { ConfigurationType.Steel, "Steel Frame" }, 
            { ConfigurationType.VerticalSiding, "Vertical Siding" },
            { ConfigurationType.Wood, "Frame" },
            { ConfigurationType.WoodLog, "Wood Log" },
            { ConfigurationType.WoodNailer, "Vertical Nailer" },
        };

        private CustomJoinVmRepository() : base(false)
        {

        }

        /// <summary>
        /// Identity is set in the object initializer, before Init runs, because GetPath builds the
        /// folder from it. CheckIfAnyAvailable then runs against the loaded set.
        /// </summary>
        public static CustomJoinVmRepository GetCustomJoinRepository(CustomJoinTypeIdentity customJoinIdentity)
        {
            CustomJoinVmRepository repository = new CustomJoinVmRepository() { Identity = customJoinIdentity };
            repository.Init();
            repository.CheckIfAnyAvailable();
            return repository;
        }

        /// <summary>
        /// Does nothing when configurations were loaded. Otherwise it tries the T-folder migration
        /// and saves the default when migration copied nothing or copied no configuration with the
        /// default name. Either way, the repository ends up reloaded from disk.
        /// </summary>
        private void CheckIfAnyAvailable()
        {
            if (!Configurations.Any())
            {
                var migrated = new SeparateCustomJoinsFromTFolderMigrator().OnEmptyRepository(this);

                //To avoid delete of migrated data the default configuartion will be saved if migrated data didn't have default config.
                //Repository will be reloaded so there will be at least one config - the default.

                if (migrated)
                {
                    // Reloads so the name check below sees the configurations the migrator just
                    // persisted.
                    ReLoad();
                    if (Configurations.All(x => x.Item.ConfigurationName != DefaultConfigurationName))
                    {
                        GetDefaultConfigThenEmpty(Identity).Persist();
                    }
                }
                else
                {
                    GetDefaultConfigThenEmpty(Identity).Persist();
                }

                // A final reload makes Configurations include whatever was persisted above.
                ReLoad();   
            }
        }

        /// <summary>
        /// Builds the default configuration without saving it; callers must call Persist. It always
        /// carries the same fixed GUID and is flagged as predefined.
        /// </summary>
        public static CustomJoinVm GetDefaultConfigThenEmpty(CustomJoinTypeIdentity identity)
        {
            CustomJoinVm newConfigNoGuiConfig = new CustomJoinVm() { ConfigurationName = DefaultConfigurationName, GUID = "6EA1B26B-37FE-482B-B1E6-39F32D67C063", IsPedefinedConfig = true, Identity = identity};
            newConfigNoGuiConfig.Items = new ObservableCollectionEx<ItemInJoinVm>();

            // Ridge-like joins with two predefined positions and stepped ridges get one item at
            // ExternalSide1. Every other join gets two standard items sized by layer depth, the
            // second rotated 90 degrees to the internal side.
            if (identity.IsRidgeLikeWithTwoPredefinedPositions() || identity.IsCrippleRidgePlacesAsStud()) //different cases
            {
                newConfigNoGuiConfig.Items.Add(new ItemInJoinVm() { Count = 1, Position = JoinItemPossition.ExternalSide1 });
            }
            else
            {
                newConfigNoGuiConfig.Items.Add(new ItemInJoinVm() { Count = 1, Position = JoinItemPossition.Standart, DepthByLayer = true });
                newConfigNoGuiConfig.Items.Add(new ItemInJoinVm() { Count = 1, Position = JoinItemPossition.Standart, Rotate90 = true, RotatedPosition = JoinItemRotatedPositionType.Internal, DepthByLayer = true });
            }

            return newConfigNoGuiConfig;
        }

        /// <summary>
        /// Resolving the path can create directories and run folder migrations as a side effect.
        /// </summary>
        public override string GetPath()
        {
            return GetPathToConfigs(Identity);
        }

        /// <summary>
        /// Runs after all files are read. A null sequence passes through unchanged, and so does a
        /// null entry or a null item.
        /// </summary>
        protected override IEnumerable<DeserializedObjectFromFile<CustomJoinVm>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<CustomJoinVm>> configs)
        {
            configs?.ForEachExt(x => InitAfterDeserialize(x?.Item, Identity));
            return configs;
        }

        /// <summary>
        /// A null config is a no-op. A null identity leaves the config's own identity as read from
        /// the file. Any exception here is swallowed.
        /// </summary>
        public static void InitAfterDeserialize(CustomJoinVm config, CustomJoinTypeIdentity identity)
        {
            try
            {
                if (config != null)
                {
                    var items = config.Items;
                    if (items != null)
                    {
                        // Gives every item that was read without trimmer data an empty
                        // TrimmerData.
                        items.Where(x => x.TrimmerData == null).ForEachExt(x => x.TrimmerData = new TrimmerData());
                    }
                }

                if (identity != null && config != null)
                {
                    config.Identity = identity;
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Returns base/folder/CONF_PREFIX. For example, a King identity without frame-type
        /// separation gives CustomFramingJoins\King\CONF_PREFIX.
        /// </summary>
        public static string GetPathToConfigs(CustomJoinTypeIdentity identity)
        {
            string folderName = GetConfigurationFolderName(identity);

            string path = Path.Combine(GetPathBase(), folderName);
            string configPath = Path.Combine(GetPathBase(), folderName, GLOBAL_PARAMETERS.CONF_PREFIX);

            try
            {
                // The legacy migration of XML files at the folder root runs only on the call that
                // creates the config directory, so it happens at most once per folder. Failures
                // are ignored and the path is still returned.
                if (!Directory.Exists(configPath))
                {
                    Directory.CreateDirectory(configPath);
                    MigrateFromCommonOldFolderToNewSeparateMetricImperial(path);
                }
            }
            catch
            {
            }

            return configPath;
        }

        public static string GetPathBase()
        {
            return Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), "CustomFramingJoins");
        }

        /// <summary>
        /// The checks run in order and the first match wins. For example, an identity that is both
        /// a stepped ridge and a ridge goes to "Stepped Ridge", because that test comes before
        /// IsRidge.
        /// </summary>
        public static string GetConfigurationFolderName(CustomJoinTypeIdentity identity)
        {
            string folderName = "Invalid";

            if (identity.IsCustomHeadersSills())
            {
                // Custom header/sill identities with any other stud type keep the name "Invalid".
                switch (identity.StudType)
                {
                    case StudType.HeaderStud:
                        folderName = "Header";
                        break;
                    case StudType.SillStud:
                        folderName = "Sill";
                        break;
                    case StudType.TopSupportHeaderStud:
                        folderName = "TopSupportHeader";
                        break;
                }
            }
            else if (identity.IsKing())
            {
                folderName = "King";
            }
            else if (identity.IsTrimmer())
            {
                folderName = "Trimmer";
            }
            else if (identity.IsSimpleTopBottomTrimmer())
            {
                folderName = "Top Bottom Trimmer";
            }
            else if (identity.IsSimpleTopBottomCripple())
            {
                folderName = "Top Bottom Cripple";
            }
            else if (identity.IsJoinedBottomTrimmer())
            {
                folderName = "Joined Bottom Trimmer";
            }
            else if (identity.IsVerticalAdditional())
            {
                folderName = "VerticalBlock";
            }
            else if (identity.IsCrippleRidgePlacesAsStud())
            {
                folderName = "Stepped Ridge";
            }
            else if (identity.IsRidge())
            {
                folderName = "Ridge";
            }
            else if (identity.IsStud())
            {
                folderName = "Stud";
            }
            else if (identity.IsPlate())
            {
                folderName = "Plate";
            }
            else if (identity.IsNogging())
            {
                folderName = "BNB";
            }
            else
            {
                // Identities matching none of the kinds above fall back by wall connection: L for
                // L joins, T for T joins, F for anything else.
                folderName = "F";
                if (WallJoinTypeUtils.IsLJoin(identity.ConnectionType))
                {
                    folderName = "L";
                }
                else if (WallJoinTypeUtils.IsTJoin(identity.ConnectionType))
                {
                    folderName = "T";
                }
            }


            // Separation is skipped for FrameType NONE, so those configurations stay in the
            // unsplit folder. For example, Steel plus Stud becomes "Steel Frame\Stud".
            if (GLOBAL_SETTINGS.SeparateCustomJoinConfigsByFrameType && identity.FrameType != ConfigurationType.NONE)
            {
                string newFolderName = Path.Combine(GetFrameTypeFolderName(identity.FrameType), folderName);

                try
                {
                    string path2 = Path.Combine(GetPathBase(), newFolderName);
                    // Creating the frame-type folder for the first time triggers a one-off copy of
                    // the Metric and Imperial files from the unsplit folder.
                    if (!Directory.Exists(path2))
                    {
                        Directory.CreateDirectory(path2);
                        MigrateToSeparateFoldersByFrameType(Path.Combine(GetPathBase(), folderName), Path.Combine(GetPathBase(), newFolderName));
                    }
                }
                catch
                {
                }

                folderName = newFolderName;
            }

            return folderName;
        }

        /// <summary>
        /// Frame types missing from FolderNames resolve to the "-- None --" folder.
        /// </summary>
        public static string GetFrameTypeFolderName(ConfigurationType ct)
        {
            if (FolderNames.ContainsKey(ct))
            {
                return FolderNames[ct];
            }

            return FolderNames[ConfigurationType.NONE];
        }

        /// <summary>
        /// Names that match no FolderNames value map back to NONE.
        /// </summary>
        public static ConfigurationType GetFrameTypeFromFolderName(string folderName)
        {
            foreach (var item in FolderNames)
            {
                if (item.Value == folderName)
                {
                    return item.Key;
                }
            }

            return ConfigurationType.NONE;
        }

        /// <summary>
        /// Lets the migrator build an identity that resolves to the unsplit folder.
        /// </summary>
        public static ConfigurationType GetNoneConfigurationType()
        {
            return ConfigurationType.NONE;
        }

        /// <summary>
        /// Copies each top-level XML into both Metric and Imperial. Copies never overwrite, so
        /// files already in those folders win. A single failed copy or delete is skipped without
        /// stopping the rest. An original is removed only once it exists in both folders, unless
        /// deleteOldFiles is false.
        /// </summary>
        private static void MigrateFromCommonOldFolderToNewSeparateMetricImperial(string oldPath, bool deleteOldFiles = true)
        {
            try
            {
                string MetricPath = Path.Combine(oldPath, "Metric");
                string ImperialPath = Path.Combine(oldPath, "Imperial");
                InputOutputUtilities.CreateDirectory(MetricPath);
                InputOutputUtilities.CreateDirectory(ImperialPath);

                // The file list is taken once, so both copy passes and the delete pass work on the
                // same snapshot. Only top-level files are included, not the contents of the Metric
                // and Imperial subfolders.
                var files = Directory.GetFiles(oldPath, "*.xml", SearchOption.TopDirectoryOnly);
                foreach (var file in files)
                {
                    try
                    {
                        File.Copy(file, Path.Combine(MetricPath, Path.GetFileName(file)), false);
                    }
                    catch { }
                }

                foreach (var file in files)
                {
                    try
                    {
                        File.Copy(file, Path.Combine(ImperialPath, Path.GetFileName(file)), false);
                    }
                    catch { }
                }

                if (deleteOldFiles)
                {
                    foreach (var file in files)
                    {
                        try
                        {
                            if (File.Exists(Path.Combine(MetricPath, Path.GetFileName(file))) && File.Exists(Path.Combine(ImperialPath, Path.GetFileName(file))))
                            {
                                File.Delete(file);
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Copies the Metric and Imperial XML files from the unsplit folder into the frame-type
        /// folder without overwriting anything. The originals are kept, so other frame types can
        /// copy them too.
        /// </summary>
        private static void MigrateToSeparateFoldersByFrameType(string oldPath, string newPath)
        {
            try
            {
                string MetricPath = Path.Combine(oldPath, "Metric");
                string ImperialPath = Path.Combine(oldPath, "Imperial");
                string MetricPathNew = Path.Combine(newPath, "Metric");
                string ImperialPathNew = Path.Combine(newPath, "Imperial");
                InputOutputUtilities.CreateDirectory(MetricPathNew);
                InputOutputUtilities.CreateDirectory(ImperialPathNew);

                // If the old Metric folder does not exist, GetFiles throws and the outer catch
                // ends the method before the Imperial pass.
                var files = Directory.GetFiles(MetricPath, "*.xml", SearchOption.TopDirectoryOnly);
                foreach (var file in files)
                {
                    try
                    {
                        File.Copy(file, Path.Combine(MetricPathNew, Path.GetFileName(file)), false);
                    }
                    catch { }
                }

                files = Directory.GetFiles(ImperialPath, "*.xml", SearchOption.TopDirectoryOnly);
                foreach (var file in files)
                {
                    try
                    {
                        File.Copy(file, Path.Combine(ImperialPathNew, Path.GetFileName(file)), false);
                    }
                    catch { }
                }
            }
            catch { }
        }
    }
}
