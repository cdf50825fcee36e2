using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.Controlers.LayeredConfigs;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Configuration manager of the opening settings window: it lists the stored opening
    /// configurations of the framing configuration's opening type and binds the selected one to the
    /// window. The studs of the framing configuration give the block that new openings use.
    /// </summary>
    public class FrameInfoOpeningConfigManager : XMConfigurationManagerBaseW<FrameInfoOpeningConfig>, ITemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        private readonly FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig> _repo;

        public FrameInfoOpeningConfigManager(FrameConfigurationData confData, FrameConfigurationInfo config, MainWindow form, Document doc,
            string activateConfiguration, StructuralMaterialType mt, BeamTypesCahce beamCache)
            : base(form, doc, form)
        {
            _repo = new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(
                FrameInfoOpeningConfig.GetPath(confData, true), config?.DefaultVerticalStudsInfo?.Block, mt, beamCache, confData.OpeningType, true);
            Initalize(confData, activateConfiguration, _repo);
        }

        /// <summary>
        /// Switches the repository to the given material type, then reloads the controls.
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
    }
}
