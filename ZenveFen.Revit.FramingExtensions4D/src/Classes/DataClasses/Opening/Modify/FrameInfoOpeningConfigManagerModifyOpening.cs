/*
 * Configuration manager for modifying one opening. It hides the config-type controls on the form
 * and builds a repository over the opening config path, passing the frame's default stud block,
 * material type and beam cache. The default entry is then named after the opening's current
 * configuration. When configs are read from disk, that current configuration is inserted first
 * unless one with the same GUID is already present, so it is in the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.Controlers.LayeredConfigs;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.Controlers.LayeredConfigs;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify
{
    public class FrameInfoOpeningConfigManagerModifyOpening : XMConfigurationManagerBaseW<FrameInfoOpeningConfig>, ITemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        #region "Construction"
        public FrameInfoOpeningConfigManagerModifyOpening(FrameInfoOpeningConfig currenInstanceConfig, TotalFrame frame, IBindCondigurationToFramingWindow bindConfigToWindowImpl,
            FrameConfigurationData confData, MainWindow form, Document doc, string activateConfiguration, StructuralMaterialType mt, BeamTypesCahce beamCache)
            : base(form, doc, bindConfigToWindowImpl)
        {
            // The config type combo and its label are hidden; the repository is built for
            // confData.OpeningType only.
            form.cbConfigType.Visibility = Visibility.Collapsed;
            form.labelConfigType.Visibility = Visibility.Collapsed;
            
            _currenInstanceConfig = currenInstanceConfig;
            // frame may be null; the null-conditional chain then passes a null block to the
            // repository.
            _repo = new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(
                FrameInfoOpeningConfig.GetPath(confData, true), frame?.DefaultFrameInfo?.DefaultVerticalStudsInfo?.Block, mt, beamCache, confData.OpeningType, true);
            // Set before Initalize so the repository it receives already carries the current
            // configuration name.
            _repo.DefaultConfigInfo.ConfigurationName =  _currenInstanceConfig.ConfigurationName;
            Initalize(confData, activateConfiguration , _repo);
        }
        #endregion


        #region Public Methods

        /// <summary>
        /// Switches the repository's material type and reloads; any exception during the reload is
        /// ignored.
        /// </summary>
        public void RefreshControls(StructuralMaterialType mt)
        {
            
            try
            {
                _repo.CurrentMaterialType = mt;
                Reload();
            }
            catch 
            {

            }
        }
        #endregion Public Methods

        #region "Private Fields"
        private readonly FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig> _repo;
        private readonly FrameInfoOpeningConfig _currenInstanceConfig;
        #endregion


        /// <summary>
        /// Empty override: this manager stores nothing as a default.
        /// </summary>
        protected override void PersistDefault()
        {
            
        }

        /// <summary>
        /// Duplicates are detected by GUID only; a null list is left untouched.
        /// </summary>
        public override void AfterReadFromDirectory(List<FrameInfoOpeningConfig> configs)
        {
            if (configs != null)
            {
                if (!configs.Any(x => x.GUID == _currenInstanceConfig.GUID))
                {
                    configs.Insert(0, _currenInstanceConfig);
                }
            }

        }
    }
}
