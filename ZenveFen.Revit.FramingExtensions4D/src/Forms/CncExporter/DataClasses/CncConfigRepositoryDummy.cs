/*
 * Supplies CNC machine configurations in two ways: as a ready-made object for one CNC type, or as
 * a repository of the configuration files found in one folder. Each per-type getter reads its XML
 * file from the folder returned by GetCncConfigPath. When the read fails or yields null, the
 * getter builds a default set of six commands and writes it to that same file, so the next read
 * finds it. An instance caches the folder at construction, reads the default configuration name
 * from it and loads the files through ReLoad; GetDefaultConfig then searches that loaded list. The
 * static CNC_CONFIGS_IN_TOOL_FOLDER flag decides which folder both the static and instance members
 * use.
 */
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses
{
    /// <summary>
    /// Static members work without an instance, while constructing an instance reads the
    /// configuration folder straight away.
    /// </summary>
    public class CncConfigRepositoryDummy : IConfigurationFilesRepositorySimple<CncConfig>
    {
        /// <summary>
        /// Captured once in the constructor, so later changes to CNC_CONFIGS_IN_TOOL_FOLDER don't
        /// move an existing instance, and ReLoad keeps reading this folder.
        /// </summary>
        private string _path;

        /// <summary>
        /// Holds the name GetDefaultConfig looks for; it is filled from the folder in the
        /// constructor and can be replaced through DefaultConfigInfo.
        /// </summary>
        private DefaultConfigurationNameProvider _defaultConfigInfo;
        /// <summary>
        /// Any type other than the three checked, SimpleLog included, falls through to the Simple
        /// Log configuration. For example, CncType.Metroll goes to GetMetroll, which reads "Metroll
        /// CNC Configuration.xml" from the configuration folder.
        /// </summary>
        public static CncConfig GetCncConfig(CncType cncType)
        {
            if (cncType == CncType.Howick)
                return GetHowick();
            if (cncType == CncType.Metroll)
                return GetMetroll();
            if (cncType==CncType.PincaleX5)
                return GetPinacleX5();

            return GetSimpleLog();
        }
        /// <summary>
        /// Falls back to CreateDefaultCNCCommandHowick with its default serialize of true, so the
        /// rebuilt default is written back to the file read here.
        /// </summary>
        public static CncConfig GetHowick()
        {
            CncConfig test = null;
            // Any failure while building the path or deserializing, such as a missing or malformed
            // file, is swallowed so the method can fall back to a default instead of throwing.
            try
            {
                string path = Path.Combine(GetCncConfigPath(), "Howick CNC Configuration.xml");
                test = (CncConfig) ApplicationData.DeserializeXmlFromPath(typeof(CncConfig),
                                                                     path, false);
                



            }
            catch
            {
            }
            // Null covers both a failed read and a file that deserialized to nothing; either way
            // the default replaces the file on disk.
            if (test == null)
            {

                test = CreateDefaultCNCCommandHowick();
            }
            return test;
        }
        /// <summary>
        /// Uses the same read-then-fallback pattern with the "_V2" file name, which
        /// CreateDefaultCNCCommandSimpleLog also writes, so reading and writing stay on one file.
        /// </summary>
        private static CncConfig GetSimpleLog()
        {
            CncConfig test = null;
            try
            {
                string path = Path.Combine(GetCncConfigPath(), "Default Simple Log CNC Configuration_V2.xml");
                test = (CncConfig)ApplicationData.DeserializeXmlFromPath(typeof(CncConfig),
                                                                     path, false);




            }
            catch
            {
            }
            if (test == null)
            {

                test = CreateDefaultCNCCommandSimpleLog();
                
            }
            return test;
        }
        /// <summary>
        /// Uses the same read-then-fallback pattern; on fallback, CreateDefaultCNCConfigMetroll
        /// writes its result under the same file name read here.
        /// </summary>
        public static CncConfig GetMetroll()
        {
            CncConfig test = null;
            try
            {
                string path = Path.Combine(GetCncConfigPath(), "Metroll CNC Configuration.xml");
                test = (CncConfig)ApplicationData.DeserializeXmlFromPath(typeof(CncConfig),
                                                                     path, false);



            }
            catch
            {
            }
            if (test == null)
            {

                test = CreateDefaultCNCConfigMetroll();
                
            }
            return test;
        }
        /// <summary>
        /// The file name read here must match the one written in CreateDefaultCNCConfigPincaleX5,
        /// or every call would rebuild and rewrite the default.
        /// </summary>
        public static CncConfig GetPinacleX5()
        {
            CncConfig test = null;
            try
            {
                string path = Path.Combine(GetCncConfigPath(), "PincaleX5 CNC Configuration.xml");
                test = (CncConfig)ApplicationData.DeserializeXmlFromPath(typeof(CncConfig),
                                                                     path, false);



            }
            catch
            {
            }
            if (test == null)
            {

                test = CreateDefaultCNCConfigPincaleX5();

            }
            return test;
        }
        /// <summary>
        /// Public and mutable. When true, GetCncConfigPath uses the application data tool folder;
        /// otherwise it uses the common tool folder. Each static read and write, and each new
        /// instance, picks up its current value.
        /// </summary>
        public static bool CNC_CONFIGS_IN_TOOL_FOLDER = true;
        /// <summary>
        /// Adds six commands in the order Dimple, Swage, End_Truss, Lip_Cut, Notch, Straight_Cut,
        /// giving each CncCommandInfo its command, name text, two numeric values and a diameter.
        /// Passing serialize as false returns the object without touching disk; the default of true
        /// overwrites "Howick CNC Configuration.xml".
        /// </summary>
        public static CncConfig CreateDefaultCNCCommandHowick(bool serialize=true)
        {
            CncConfig test = new CncConfig();
            test.CNC_Type = CncType.Howick;
            // Shared as the diameter of the Swage, Lip_Cut and Notch entries, so changing it
            // changes all three together.
            double howickCutDiameter = 0.0;
            
            test.ConfigurationName = "Default CNC Configuration";



            // A fresh collection replaces whatever the CncConfig constructor set, so the six
            // entries added below are the only commands.
            test.CncCommands = new ObservableCollectionWithItemChangeEvent<CncCommandInfo>();

            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.Dimple,
                                                "Dimple",
                                                 0.0,
                                                0.0,
                                                0.0

                                            ));
            
            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.Swage,
                                                "Swage",
                                                 0.0902230971,
                                                0.180446194,
                                                howickCutDiameter

                                            ));
            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.EndTruss,
                                                "End_Truss",
                                                0.0,
                                                0.0,
                                                0.0

                                            ));
            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.LipCut,
                                                "Lip_Cut",
                                                 0.07545931758530184,
                                                0.150918635,
                                                howickCutDiameter
                                            ));
            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.Notch,
                                                "Notch",
                                                 0.0787401575,
                                                0.157480315,
                                                howickCutDiameter
                                            ));
            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.StraightCut,
                                                "Staraight_Cut",
                                                0.0,
                                                0.0,
                                                0.0
                                            ));
            // Writing is optional only in this builder; the other default builders always write
            // their file.
            if (serialize)
            {
                string path = Path.Combine(GetCncConfigPath(), "Howick CNC Configuration.xml");
                ApplicationData.SerializeXmlWithPath(test, path);
            }
            return test;

        }
        /// <summary>
        /// Uses the same six commands in the same order as the Howick builder. Dimple, Notch and
        /// StraightCut get the names "2", "5" and "1", and only Notch gets non-zero values. It
        /// always overwrites "Metroll CNC Configuration.xml".
        /// </summary>
        public static CncConfig CreateDefaultCNCConfigMetroll()
        {
            CncConfig test = new CncConfig();
            test.CNC_Type = CncType.Metroll;
            // Used only as the Notch diameter.
            double metroll_PointDiameter = 0.0032808399;
            
            test.ConfigurationName = "Default Metroll CNC Configuration";



            test.CncCommands = new ObservableCollectionWithItemChangeEvent<CncCommandInfo>();

            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.Dimple,
                                                "2",
                                                 0.0,
                                                0.0,
                                                0.0

                                            ));
            test.CncCommands.Add(new CncCommandInfo
                                               (CncCommand.Swage,
                                               "",
                                                0.0,
                                                0.0,
                                                0.0

                                           ));

            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.EndTruss,
                                                "",
                                                0.0,
                                                0.0,
                                                0.0

                                            ));
            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.LipCut,
                                                "",
                                                0.0,
                                                0.0,
                                                0.0
                                            ));
            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.Notch,
                                                "5",
                                                 0.0656167979,
                                                0.131233596,
                                                metroll_PointDiameter
                                            ));
            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.StraightCut,
                                                "1",
                                                0.0,
                                                0.0,
                                                0.0
                                                
                                            ));
            // Unconditional write: every call replaces any existing Metroll file, including calls
            // made from GetMetroll's fallback.
            string path = Path.Combine(GetCncConfigPath(), "Metroll CNC Configuration.xml");
            ApplicationData.SerializeXmlWithPath(test, path);

            return test;
        }

        /// <summary>
        /// The Notch entry matches the Metroll default value for value, while Dimple, Swage,
        /// EndTruss and LipCut also get names here. The method always overwrites its file.
        /// </summary>
        public static CncConfig CreateDefaultCNCConfigPincaleX5()
        {
            CncConfig test = new CncConfig();
            test.CNC_Type = CncType.PincaleX5;
            double pinacleX5_PointDiameter  = 0.0032808399;
            
            test.ConfigurationName = "Default PincaleX5 CNC Configuration";


            test.CncCommands = new ObservableCollectionWithItemChangeEvent<CncCommandInfo>();

            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.Dimple,
                                                "1",
                                                 0.0,
                                                0.0,
                                                0.0

                                            ));
            test.CncCommands.Add(new CncCommandInfo
                                              (CncCommand.Swage,
                                              "2",
                                               0.0,
                                               0.0,
                                               0.0

                                          ));

            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.EndTruss,
                                                "6",
                                                0.0,
                                                0.0,
                                                0.0

                                            ));
            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.LipCut,
                                                "4",
                                                0.0,
                                                0.0,
                                                0.0
                                            ));
            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.Notch,
                                                "5",
                                                 0.0656167979,
                                                0.131233596,
                                                pinacleX5_PointDiameter
                                            ));
            test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.StraightCut,
                                                "",
                                                0.0,
                                                0.0,
                                                0.0

                                            ));
            // Same file name that GetPinacleX5 reads.
            string path = Path.Combine(GetCncConfigPath(), "PincaleX5 CNC Configuration.xml");
            ApplicationData.SerializeXmlWithPath(test, path);
            return test;
        }
        /// <summary>
        /// Uses the same names and order as the Howick builder, then sets AdditionalCutParameter,
        /// which no other builder here sets, and always writes the "_V2" file.
        /// </summary>
        public static CncConfig CreateDefaultCNCCommandSimpleLog()
        {
            CncConfig test = new CncConfig();
            test.CNC_Type = CncType.SimpleLog;
            double howickCutDiameter = 0.0;
            
            test.ConfigurationName = "Default Simple Log CNC Configuration";
            {
                test.CncCommands = new ObservableCollectionWithItemChangeEvent<CncCommandInfo>();

                test.CncCommands.Add(new CncCommandInfo
                                                    (CncCommand.Dimple,
                                                    "Dimple",
                                                     0.0,
                                                    0.0,
                                                    0.0

                                                ));
                test.CncCommands.Add(new CncCommandInfo
                                                (CncCommand.Swage,
                                                "Swage",
                                                 0.0902230971,
                                                0.180446194,
                                                howickCutDiameter

                                            ));
                test.CncCommands.Add(new CncCommandInfo
                                                    (CncCommand.EndTruss,
                                                    "End_Truss",
                                                    0.0,
                                                    0.0,
                                                    0.0

                                                ));
                test.CncCommands.Add(new CncCommandInfo
                                                    (CncCommand.LipCut,
                                                    "Lip_Cut",
                                                     0.07545931758530184,
                                                    0.15091863517060367,
                                                    howickCutDiameter
                                                ));
                test.CncCommands.Add(new CncCommandInfo
                                                    (CncCommand.Notch,
                                                    "Notch",
                                                    0.0787401575,
                                                    0.157480315,
                                                    howickCutDiameter
                                                ));
                test.CncCommands.Add(new CncCommandInfo
                                                    (CncCommand.StraightCut,
                                                    "Staraight_Cut",
                                                    0.0,
                                                    0.0,
                                                    0.0
                                                ));
                // Set before serializing, so it is stored in the written file.
                test.AdditionalCutParameter = "Additional Cut";
                string path = Path.Combine(GetCncConfigPath(), "Default Simple Log CNC Configuration_V2.xml");
                ApplicationData.SerializeXmlWithPath(test, path);
            }
            return test;

        }
        /// <summary>
        /// Resolves the folder for all CNC configuration files: "CNC Configurations" under the
        /// common tool folder, or under the application data tool folder when
        /// CNC_CONFIGS_IN_TOOL_FOLDER is true.
        /// </summary>
        public static string GetCncConfigPath()
        {
            // The common-folder path is computed even when the flag replaces it on the next line.
            string pathOut = System.IO.Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "CNC Configurations");
            if (CNC_CONFIGS_IN_TOOL_FOLDER)
                pathOut = System.IO.Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "CNC Configurations");
            // Folder creation is attempted on each call. A failure is swallowed and the path is
            // still returned, so the getters' reads then land in their own catch blocks.
            try
            {
                if (!Directory.Exists(pathOut))
                {
                    Directory.CreateDirectory(pathOut);
                }
            }
            catch
            {

            }
            return pathOut;
        }
        /// <summary>
        /// Replacing this changes which name GetDefaultConfig looks for, without reloading the
        /// files.
        /// </summary>
        public DefaultConfigurationNameProvider DefaultConfigInfo
        {
            get
            {
                return _defaultConfigInfo;
            }

            set
            {
                _defaultConfigInfo = value;
            }
        }

        /// <summary>
        /// Order matters: _path must be set before the default name is read from it and before
        /// ReLoad reads the files, since both use it.
        /// </summary>
        public CncConfigRepositoryDummy()
        {



            _path = GetCncConfigPath();
            _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);

            ReLoad();
        }

        /// <summary>
        /// Filled by ReLoad, which the constructor calls, and replaced wholesale on each reload.
        /// </summary>
        public IEnumerable<DeserializedObjectFromFile<CncConfig>> Configurations { get => _configurations; }
        IEnumerable<DeserializedObjectFromFile<CncConfig>> _configurations;

        /// <summary>
        /// Returns the loaded configuration whose ConfigurationName equals the default name. If
        /// none matches, or the lookup throws for another reason such as a null DefaultConfigInfo,
        /// the exception is swallowed. The method then returns the first configuration not named
        /// "-1", or null when none qualifies. Example: with "A" then "B" loaded and a default name
        /// of "C", First throws and "A" is returned.
        /// </summary>
        public DeserializedObjectFromFile<CncConfig> GetDefaultConfig()
        {
            try
            {
                DeserializedObjectFromFile<CncConfig>
                    cncConfig =
                    Configurations.First(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (cncConfig != null) return cncConfig;
            }
            catch { }

            // This fallback lookup sits outside the try block, so it is not covered by the catch
            // above.
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1");
        }

        /// <summary>
        /// Rebuilds the list from the files the provider reads in _path. Earlier results are
        /// replaced, not merged, so files written by the static builders after construction appear
        /// only after this is called.
        /// </summary>
        public void ReLoad()
        {
            SerializedTypeProvider provider = new SerializedTypeProvider(_path);
            _configurations = provider.GetObjectsAndFileInfoFromPath<CncConfig>(false);

        }
    }
}
