/*
 * Runs the saved-configuration dropdown of the details window. The public constructor uses the
 * shared repository when none is given. It hands RefreshControls back through the ref parameter
 * and refreshes once with ConfigurationType.NONE. The private constructor chooses the default
 * entry: the last used name unless that name is null or whitespace, otherwise the default
 * configuration name of the repository's path.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    /// <summary>
    /// Drives the saved-configuration dropdown of the details settings window: lists the details
    /// configurations of the repository's folder and chooses the one last used, else the folder's
    /// default.
    /// </summary>
    public class DetailsMultiConfigController : MultiConfigControllerBaseWithButtons<FrameDetailsConfiguration>, IMultiConfigController
    {
        private readonly FrameDetailsConfigurationRepository _detailsRepository;

        /// <summary>
        /// refreshControls receives this controller's RefreshControls, which lets the window
        /// trigger later refreshes.
        /// </summary>
        public DetailsMultiConfigController(MainWindow form, FrameDetailsConfigurationRepository detailsRepository, Func<string> getLastUsedConfigurationName,
            Document doc, ComboBox cb, Button save, Button saveAs, Button rename, Button delete,
            BeamTypesCahce beamCache, BeamTypesCahce globalDetails, ref Action<ConfigurationType, StructuralMaterialType> refreshControls)
            : this(form, detailsRepository ?? FrameDetailsConfigurationRepository.GetRepository(), getLastUsedConfigurationName, doc, cb, save, saveAs, rename, delete, beamCache, globalDetails)
        {
            // Assigned after the private constructor has run, so DefaultConfig is already set when
            // the first refresh runs.
            refreshControls = RefreshControls;
            RefreshControls(ConfigurationType.NONE);
        }

        private DetailsMultiConfigController(MainWindow form, FrameDetailsConfigurationRepository detailsRepository, Func<string> getLastUsedConfigurationName,
            Document doc, ComboBox cb, Button save, Button saveAs, Button rename, Button delete, BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
            : base(form, detailsRepository, cb, save, saveAs, rename, delete, beamCache, globalDetails, doc)
        {
            _detailsRepository = detailsRepository;
            // A null provider gives a null name, so the folder's default is used.
            string lastUsed = getLastUsedConfigurationName?.Invoke();
            DefaultConfig = string.IsNullOrWhiteSpace(lastUsed)
                ? DefaultConfigurationNameProvider.GetDefaultConfigInfo(detailsRepository.GetPath()).ConfigurationName
                : lastUsed;
        }

        protected override void GetSavedConfigurations()
        {
            // Repository entries whose Item is null are left out of the list.
            Configs = _detailsRepository.Configurations.Where(x => x.Item != null).Select(x => x.Item).ToList();
        }

        /// <summary>The configuration chosen takes the switch to update details with the frame.</summary>
        public void UpdateDetailsWithFrameUpdateChanged(bool value)
        {
            // Does nothing when no configuration is selected.
            var configuration = GetCurrentlySelectedConfiguration();
            if (configuration != null)
            {
                configuration.UpdateDetailsWithFrameUpdate = value;
            }
        }
    }
}
