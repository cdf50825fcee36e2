using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.Controlers.LayeredConfigs;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Configuration manager of the window of the settings where two openings join: it lists the
    /// stored join configurations of the framing configuration's join type and binds the selected
    /// one to the window.
    /// </summary>
    public class JoinedOpeningConfigManager : XMConfigurationManagerBaseW<JoinedOpeningConfig>, ITemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        private readonly JoinedOpeningConfigRepository<JoinedOpeningConfig> _repo;

        public JoinedOpeningConfigManager(FrameConfigurationData confData, MainWindow form, Document doc, string activateConfiguration,
            StructuralMaterialType mt, BeamTypesCahce beamCache, IBindCondigurationToFramingWindow bindConfigImplementation)
            : base(form, doc, bindConfigImplementation)
        {
            _repo = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetRepository(confData, mt, beamCache);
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
