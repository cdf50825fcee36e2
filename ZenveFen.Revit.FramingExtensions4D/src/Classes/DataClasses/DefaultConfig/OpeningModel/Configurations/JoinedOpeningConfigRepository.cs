using System.Collections.Generic;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    /// <summary>
    /// The opening-to-opening join settings of one framing configuration and wall kind, read from
    /// their folder; after each reload every set is checked against the project's types.
    /// </summary>
    public class JoinedOpeningConfigRepository<T> : XmlConfigurationRepositoryBase<T> where T : JoinedOpeningConfig
    {
        private StructuralMaterialType _currentMaterialType;
        private readonly BeamTypesCahce _beamCache;

        public JoinedOpeningConfigRepository(string path, StructuralMaterialType materialType, BeamTypesCahce beamCache)
            : base(path)
        {
            _currentMaterialType = materialType;
            _beamCache = beamCache;
            AfterReload();
        }

        /// <summary>
        /// The material the sets are checked against; setting it checks them again.
        /// </summary>
        public StructuralMaterialType CurrentMaterialType
        {
            get => _currentMaterialType;
            set
            {
                _currentMaterialType = value;
                AfterReload();
            }
        }

        /// <summary>
        /// The repository of the folder that JoinedOpeningConfig.GetPath gives for confData.
        /// </summary>
        public static JoinedOpeningConfigRepository<T> GetRepository(FrameConfigurationData confData, StructuralMaterialType materialType, BeamTypesCahce beamCache)
        {
            return new JoinedOpeningConfigRepository<T>(JoinedOpeningConfig.GetPath(confData, true), materialType, beamCache);
        }

        /// <summary>
        /// All the join settings of the folder; when it holds none, a default one is written there
        /// and given, so that the list is never empty.
        /// </summary>
        public static List<T> GetAllJoinConfigsFull(FrameConfigurationData confData, StructuralMaterialType materialType, BeamTypesCahce beamCache)
        {
            var repository = GetRepository(confData, materialType, beamCache);
            var result = repository.GetConfigBaseInfo(false);
            if (result.Count == 0)
            {
                var config = new JoinedOpeningConfig
                {
                    ConfigurationName = "Default Configuration",
                    MeterialType = materialType,
                    JoinType = confData.OpeningToOpeningJoinType,
                };
                config.Persist(confData);
                repository.ReLoad();
                result = repository.GetConfigBaseInfo(false);
            }

            return result;
        }

        /// <summary>
        /// Marks each set valid when the project has all its types for the current material.
        /// </summary>
        public override void AfterReload()
        {
            if (_beamCache == null || _currentMaterialType == StructuralMaterialType.Undefined)
            {
                return;
            }

            foreach (var configuration in Configurations)
            {
                configuration.Item.IsValid = configuration.Item.IsAllOpeningTypesValid(_currentMaterialType, _beamCache, _beamCache.LastSeenTypesFilter);
            }
        }
    }
}
