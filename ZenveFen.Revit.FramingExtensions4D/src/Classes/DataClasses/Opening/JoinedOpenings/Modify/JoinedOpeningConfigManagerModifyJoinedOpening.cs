/*
 * Backs the dialog that edits one joined-opening configuration in place. The constructor hides the
 * configuration-type selector, obtains a repository for the given configuration data, material
 * type and beam cache, and then hands it to the base initialisation together with the name of the
 * configuration to activate. When configurations are read, AfterReadFromDirectory puts the
 * instance being edited at the front of the list so it can be selected even though it is not
 * stored. RefreshControls switches the repository's material type and reloads. PersistDefault and
 * btSave_Click are empty overrides, so neither writes anything.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.Controlers.LayeredConfigs;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.Controlers.LayeredConfigs;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using System;

using System.Collections.Generic;
using System.Linq;

using Ac.ProgressBar;

using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
// ReSharper disable once CheckNamespace

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.JoinedOpenings.Modify
{
    public class JoinedOpeningConfigManagerModifyJoinedOpening : XMConfigurationManagerBaseW<JoinedOpeningConfig>, ITemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        /// <summary>
        /// Created once in the constructor and reused by RefreshControls to change the material
        /// type before a reload.
        /// </summary>
        private readonly JoinedOpeningConfigRepository<JoinedOpeningConfig> _repo;
        /// <summary>
        /// The configuration of the join being edited. It is not necessarily present in the stored
        /// configurations.
        /// </summary>
        private JoinedOpeningConfig _currenInstanceConfig;

        public JoinedOpeningConfigManagerModifyJoinedOpening(JoinedOpeningConfig currenInstanceConfig, FrameConfigurationData confData, MainWindow form, Document doc, String activateConfiguration, StructuralMaterialType mt, BeamTypesCahce beamCache, IBindCondigurationToFramingWindow bindConfigImplementation) : base(form, doc, bindConfigImplementation)
        {
            AllowRenameOfPredefinedConfigs = true;

            _currenInstanceConfig = currenInstanceConfig;

            // The dialog edits a configuration of a known join type, so the type selector and its
            // label are hidden.
            form.cbConfigType.Visibility = System.Windows.Visibility.Collapsed;
                form.labelConfigType.Visibility = System.Windows.Visibility.Collapsed;
        
            // The repository has to exist before Initalize, because it is passed in as the source
            // the base reads from.
            _repo = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetRepository(confData, mt, beamCache);
            Initalize(confData, activateConfiguration, _repo);
        }

        // Methods
        public void RefreshControls(StructuralMaterialType mt)
        {
            // Any exception from changing the material or reloading is swallowed, and the method
            // returns normally.
            try
            {
                _repo.CurrentMaterialType = mt;
                Reload();
            }
            catch {; }
        }

        protected override void PersistDefault()
        {
        }



        public override void btSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        public override void AfterReadFromDirectory(List<JoinedOpeningConfig> configs)
        {
            // The instance is added only when no configuration with its GUID is present. For
            // example, with stored GUIDs A and B and an instance GUID "AInstance", the list
            // becomes [AInstance, A, B]. A null list or a null instance leaves everything
            // unchanged.
            if (_currenInstanceConfig != null && configs != null && !configs.Any(x => x.GUID == _currenInstanceConfig.GUID))
            {
                configs.Insert(0, _currenInstanceConfig);
            }
        }
    }



}
