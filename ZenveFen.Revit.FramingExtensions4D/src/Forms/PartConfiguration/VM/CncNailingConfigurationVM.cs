using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// A named CNC nailing configuration of sheathing, kept as one XML file in the CNC nailing
    /// configurations folder.
    /// </summary>
    public class CncNailingConfigurationVM : INotifyPropertyChanged, IXmlConfiguration, IXmlConfigurationWithPersistance<CncNailingConfigurationVM>
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; } = "";

        public CncNailingConfiguration CncNailingSettings { get; set; } = CncNailingConfiguration.InitNew();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The folder of the CNC nailing configurations, made when missing.
        /// </summary>
        public static string GetPath()
        {
            var path = Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), "CNC Nailing Configurations");
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The configuration that the folder names current; the default settings when it has none.
        /// </summary>
        public static CncNailingConfigurationVM GetConfig()
        {
            return CncNailingSettingsConfigurationRepository.GetSavedConfigCurrent()
                   ?? new CncNailingConfigurationVM { ConfigurationName = "Default Configuration" };
        }

        /// <summary>
        /// Settings read from an older file get the nailing items that it lacks, with their
        /// default values.
        /// </summary>
        public void AddMissingConfigItems()
        {
            if (CncNailingSettings == null || CncNailingSettings.ConfigItems == null)
            {
                CncNailingSettings = CncNailingConfiguration.InitNew();
                return;
            }
            foreach (var item in CncNailingConfiguration.InitNew().ConfigItems)
            {
                if (CncNailingSettings.ConfigItems.All(x => x.NailingOffsetType != item.NailingOffsetType))
                    CncNailingSettings.ConfigItems.Add(item);
            }
        }

        /// <summary>
        /// Saves under the given name, or else under the configuration's own.
        /// </summary>
        public void Persist(string name = "")
        {
            var fileName = string.IsNullOrWhiteSpace(name) ? ConfigurationName : name;
            AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(GetPath(), fileName + ".xml"));
        }
    }
}
