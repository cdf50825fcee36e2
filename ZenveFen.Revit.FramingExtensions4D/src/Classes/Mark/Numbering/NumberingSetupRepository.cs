using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Implementations;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// The numbering setups saved as XML files in the tool's folder, one folder per unit system
    /// (a metric and an imperial project number by different sort-mark configurations).
    /// </summary>
    public class NumberingSetupRepository : GenericRepository<NumberingSetupConfiguration>, IConfigurationFilesRepositorySimple<NumberingSetupConfiguration>
    {
        private readonly string _path;

        public NumberingSetupRepository(string path) : base(false)
        {
            _path = path;
            try
            {
                Directory.CreateDirectory(_path);
                DefaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                Init();
            }
            catch
            {
            }
        }

        public override string GetPath()
        {
            return _path;
        }

        public DefaultConfigurationNameProvider DefaultConfigInfo { get; private set; }

        public string Path => _path;

        public static NumberingSetupRepository GetRepository(Document doc)
        {
            var unitSystem = doc?.DisplayUnitSystem == DisplayUnit.IMPERIAL ? "Imperial" : "Metric";
            var path = System.IO.Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "Numbering Setup Configurations", unitSystem);
            return new NumberingSetupRepository(path);
        }

        /// <summary>
        /// The setup the folder names its default, else the first one saved, else a new setup
        /// named "Default"; never null.
        /// </summary>
        public new NumberingSetupConfiguration GetDefaultConfigItem()
        {
            var configurations = Configurations.Where(x => x?.Item != null).Select(x => x.Item).ToList();
            return configurations.FirstOrDefault(x => x.ConfigurationName == DefaultConfigInfo?.ConfigurationName)
                ?? configurations.FirstOrDefault()
                ?? new NumberingSetupConfiguration { ConfigurationName = "Default" };
        }
    }
}
