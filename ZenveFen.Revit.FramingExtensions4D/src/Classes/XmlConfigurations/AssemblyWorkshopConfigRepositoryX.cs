/*
 * Upgrades smart assembly settings files written in an older layout. GetObjectsAndFileInfoFromPath
 * reads each top-level XML file in the folder and deserializes it as
 * SmartAssembliesSettings_OLD_VM. ReLoad, called from the constructor, converts each result with
 * CovertToNew and persists the converted object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.Utilities.FileUtils;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    public class AssemblyWorkshopConfigRepositoryX : IConfigurationFilesRepositorySimple<SmartAssembliesSettings_OLD_VM>
    {
        private string _path;

        private DefaultConfigurationNameProvider _defaultConfigInfo;

        public DefaultConfigurationNameProvider DefaultConfigInfo
        {
            get => _defaultConfigInfo;
            set => _defaultConfigInfo = value;
        }

        private IEnumerable<DeserializedObjectFromFile<SmartAssembliesSettings_OLD_VM>> _configurations;
        /// <summary>
        /// Gets the existing configurations
        /// </summary>
        public IEnumerable<DeserializedObjectFromFile<SmartAssembliesSettings_OLD_VM>> Configurations => _configurations;

        public AssemblyWorkshopConfigRepositoryX(string path)
        {
            // Exceptions from folder creation, from reading the default name or from the
            // conversion run are all swallowed.
            try
            {
                _path = path;
                Directory.CreateDirectory(_path);
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch
            {
                // ignored
            }
        }

        public string GetFullPath(string fileName)
        {
            return Path.Combine(_path, fileName);
        }

        public void ReLoad()
        {
            var serializedTypeProvider = new SerializedTypeProvider(_path);
            var loadedConfigs = GetObjectsAndFileInfoFromPath<SmartAssembliesSettings_OLD_VM>();

            foreach (var config in loadedConfigs)
            {
                // CovertToNew runs for every file that deserialized, and only a non-null result is
                // persisted, with an empty configuration name.
                var configVm = config.Item.CovertToNew();

                // persist
                if (configVm != null)
                {
                    configVm.Persist("");
                }
            }
        }

        public List<DeserializedObjectFromFile<SmartAssembliesSettings_OLD_VM>> GetObjectsAndFileInfoFromPath<T>()
        {
            var list = new List<DeserializedObjectFromFile<SmartAssembliesSettings_OLD_VM>>();

            try
            {
                // A missing folder, a null file list or any outer failure gives an empty list
                // rather than an exception.
                if (Directory.Exists(_path))
                {
                    string[] filteredFiles = FileListProvider.GetFilesFiltered(_path, "*.xml", SearchOption.TopDirectoryOnly);

                    if (filteredFiles != null)
                    {
                        foreach (var file in filteredFiles)
                        {
                            // Each file has its own try, so an unreadable or malformed file is
                            // skipped without stopping the others.
                            try
                            {
                                string xml = File.ReadAllText(file);

                                if (!String.IsNullOrWhiteSpace(xml))
                                {
                                    // Every occurrence of "SmartAssembliesSettingsVM" in the text
                                    // is renamed to the old type name so the serializer can match
                                    // SmartAssembliesSettings_OLD_VM; for example, an element
                                    // <SmartAssembliesSettingsVM> becomes
                                    // <SmartAssembliesSettings_OLD_VM>. Empty or whitespace text
                                    // is passed on unchanged.
                                    xml = xml.Replace("SmartAssembliesSettingsVM", "SmartAssembliesSettings_OLD_VM");
                                }


                                // Only results that are SmartAssembliesSettings_OLD_VM instances
                                // are kept, each paired with the path it was read from.
                                if (Serializer.DeserializeXml(xml, typeof(SmartAssembliesSettings_OLD_VM), true)
                                    is SmartAssembliesSettings_OLD_VM deserializedObject)
                                {
                                    list.Add(new DeserializedObjectFromFile<SmartAssembliesSettings_OLD_VM>(deserializedObject, file));
                                }

                            }
                            catch
                            {
                            }
                        }
                    }
                }
                
            }
            catch
            {
            }

            return list;
        }
    }
}
