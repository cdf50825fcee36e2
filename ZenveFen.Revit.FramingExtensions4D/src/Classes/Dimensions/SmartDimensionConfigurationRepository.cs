/*
 * Stores measuring configurations as XML files in a folder, and seeds an empty folder from the
 * component library's default Smart Dimensions set. Each configuration the base repository
 * deserializes goes through AfterDeserialize, which refreshes dimension types against the Revit
 * document, adds a rebar rule if absent, turns off measure joining for grid and level rules and
 * trims "(Dim N)" suffixes from rule names. GetDefaultConfiguration builds on GetRepository, so
 * asking for the default can create and seed the folder.
 */
using System;
using System.IO;
using System.Linq;
using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    public class SmartDimensionConfigurationRepository : ConfigurationFileRepository<MeasureConfiguration>
    {
        /// <summary>
        /// Document used to refresh dimension types after each configuration is read.
        /// </summary>
        private readonly Document _doc;
        private static string _defaultConfigurationName = "Default Configuration";
        private MeasureConfigurationRefreshDimensionTypesHelper _refreshConfigurationHelper;

        public SmartDimensionConfigurationRepository(string path, Document doc) : base(new QuickProvider<string>(path))
        {
            _doc = doc;
            _refreshConfigurationHelper = new MeasureConfigurationRefreshDimensionTypesHelper(_doc);
        }
    
    
        public static SmartDimensionConfigurationRepository GetRepository(Document doc)
        {
            string path = GetPath();
            return GetRepository(doc, path);
        }
        /// <summary>
        /// The repository object is created before the folder exists. The folder is then created
        /// and, if it holds no XML file, filled from the defaults.
        /// </summary>
        public static SmartDimensionConfigurationRepository GetRepository(Document doc, string path)
        {
            var repo =  new SmartDimensionConfigurationRepository(path, doc);

            if(!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            if(!Directory.GetFiles(path, "*.xml").Any())
            {
                // The default source folder is the component library path, then the unit type,
                // then "Smart Dimensions".
                string pathToDefaultMeasuringConfig = ConfigAppDomain.GetComponentLibaryPath();
                string componentLibraryUnitType = ConfigAppDomain.GetComponentLibraryUnitType();
                var dlgLangDefaultConfigRepo = new SmartDimensionConfigurationRepository(Path.Combine(pathToDefaultMeasuringConfig, componentLibraryUnitType, "Smart Dimensions"), doc);
                try
                {
                    // If the defaults cannot be read, the outer catch leaves the folder empty, so
                    // the next call tries seeding again.
                    foreach (MeasureConfiguration rule in dlgLangDefaultConfigRepo.Get())
                    {
                        // Each seeded setup was already tidied by AfterDeserialize on the default
                        // repository, so it is saved in its adjusted form. One that fails to save
                        // is skipped, and the rest are still seeded.
                        try { repo.Save(rule); } catch { }
                    }
                }
                catch { }
            }
            return repo;
        }

        /// <summary>
        /// Read-only check that is true only when the folder exists and holds at least one .xml
        /// file; unlike GetRepository it creates nothing.
        /// </summary>
        public static bool HasConfigurations(string path)
        {
            if(!Directory.Exists(path))
            {
                return false;
            }
            else if(!Directory.GetFiles(path, "*.xml").Any())            
            {
                return false;
            }
            return true;
        }


        public static string GetPath()
        {
            return GetPathToFrameDimensioningNewConfigurationsMainFolder(true);
        }


        /// <summary>
        /// Prefers the configuration named "Default Configuration". If that lookup throws or gives
        /// null, the first stored configuration is used, and the result is null when the folder has
        /// none.
        /// </summary>
        public static MeasureConfiguration GetDefaultConfiguration(Document doc)
        {
            MeasureConfiguration result = null;
            var repo = GetRepository(doc);
            try
            {
                result = repo.Get(_defaultConfigurationName).Value;
            }
            catch { }
            if(result == null)
            {
                result = repo.Get().FirstOrDefault();
            }
            return result;

        }

        //This method will return a new path to FRAME configurations main folder.
        public static string GetPathToFrameDimensioningNewConfigurationsMainFolder(bool appendMetricIperial = false)
        {
            string parentPath = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
            if (appendMetricIperial)
            {
                return Path.Combine(parentPath, "Shop Drawing Configurations", "Smart Dimensions", GLOBAL_PARAMETERS.CONF_PREFIX);
            }
            else
            {
                return Path.Combine(parentPath, "Shop Drawing Configurations", "Smart Dimensions");
            }
        }

        /// <summary>
        /// Runs after deserialization of object of type T. 
        /// Place here logic that needs to run after deserialization 
        /// that could get affected by default values in xml file
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="config"></param>
        protected override void AfterDeserialize<T>(T config)
        {
            if(config != null)
            {


                MeasureConfiguration typedConfig = config as MeasureConfiguration;
                if(typedConfig != null)
                {
                    // Skipped when the helper is not set; the helper holds the same document
                    // passed here.
                    _refreshConfigurationHelper?.Refresh(typedConfig, _doc);

                    AddRebarRuleIfMissing(typedConfig);

                    DisableLevelsAndGridsJoining(typedConfig);
                    RemoveDimPostfix(typedConfig);
                }
            }
        }

        private void RemoveDimPostfix(MeasureConfiguration conf)
        {
            try
            {
                // An exception, for example from a null rule name, stops the loop, and rules
                // already renamed keep their new names.
                foreach (var rule in conf.Rules)
                {
                    // Only one of the three suffixes is handled per rule, and Replace removes
                    // every occurrence, not only the ending: "Top Plate (Dim 2)" becomes "Top
                    // Plate " with its trailing space kept.
                    if (rule.Name.EndsWith("(Dim 1)"))
                    {
                        rule.Name = rule.Name.Replace("(Dim 1)", string.Empty);
                    }
                    else if (rule.Name.EndsWith("(Dim 2)"))
                    {
                        rule.Name = rule.Name.Replace("(Dim 2)", string.Empty);
                    }
                    else if (rule.Name.EndsWith("(Dim 3)"))
                    {
                        rule.Name = rule.Name.Replace("(Dim 3)", string.Empty);
                    }
                }
            }
            catch {}
        }

        private void DisableLevelsAndGridsJoining(MeasureConfiguration conf)
        {
            try
            {
                // Runs on every load, so a grid or level rule ends up with JoinMeasures false
                // whatever the XML holds.
                conf
                    .GetRules()
                    .Where(r =>
                        CategoryUtils.IsCategoryOneOf(r.Category, new[] { BuiltInCategory.OST_Grids, BuiltInCategory.OST_Levels })
                    )
                    .ForEachExt(r => r.CommonDetails.JoinMeasures = false);
            }
            catch {}
        }

        private static void AddRebarRuleIfMissing(MeasureConfiguration conf)
        {
            try
            {
                // Rules are matched by comparing Category with the integer value of OST_Rebar. All
                // is true for an empty list, so a configuration with no rules also gets the rebar
                // rule.
                if (conf.Rules.All(x => x.Category != (int)BuiltInCategory.OST_Rebar))
                {
                    conf.Rules.Add(DefaultMeasureConfigurationFactory.GetRebarRule(DefaultMeasureConfigurationFactory.GetStandardAvailableViews()));
                }
            }
            catch { }
        }

    }
}
