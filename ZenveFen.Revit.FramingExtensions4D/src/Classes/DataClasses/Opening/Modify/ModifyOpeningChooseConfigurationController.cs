/*
 * Runs the dialog that edits the configuration of one framed opening. A fresh
 * FrameInfoOpeningConfig is built from the opening's current settings with a new GUID and an
 * "Instance of" name, and it is handed to a FrameInfoOpeningConfigManagerModifyOpening in the
 * window, so the opening's present state appears as its own entry. Each time the user selects a
 * configuration, BindCurrentConfig applies it to the opening at once and rebuilds the manager. On
 * OK, AcceptChanges reads the manager's current configuration, persists the modified opening
 * configs and applies the result. The form is returned so callers can check DialogResult.
 */
using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Convert;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Validation;
using ZenveFen.Revit.FramingExtensions4D.Classes.Actions;
using ZenveFen.Revit.FramingExtensions4D.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils.ReflectionUtils;
using ZenveFen.ElementUtils;
using ZenveFen.Common.UI;
using ZenveFen.CompoundStructureExtensions;
using Ac.Mui;

using Ac.ProgressBar;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using Ac.Products;
using ZenveFen.GeometryAnalyzer;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify
{
    public class ModifyOpeningChooseConfigurationController : IBindCondigurationToFramingWindow
    {
        private FrameOpening _fOpening;
        private TotalFrame _frame;
        private Document _doc;
        private BeamTypesCahce _beamTypesCahce;
        private int _mode;
        private MainWindow _form;
        /// <summary>
        /// This describes the opening as it stood when the dialog opened, and it is created anew on
        /// each call to ShowModifyOpeningForm.
        /// </summary>
        private FrameInfoOpeningConfig _currenInstanceConfig;

        public ModifyOpeningChooseConfigurationController(FrameOpening fOpening, TotalFrame frame, Document doc, BeamTypesCahce beamCache)
        {
            _beamTypesCahce = beamCache;
            _doc = doc;
            _frame = frame;
            _fOpening = fOpening;
        }

        public MainWindow ShowModifyOpeningForm()
        {
         
            _form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
            _form.HideTreeView();
            _form.HideMaterialClass();
            _form.HideConfigurationButtons();
            var titel = "";
            _form.Width = 1420;
            _form.Height = 790;
            _mode = 2;
            _currenInstanceConfig = new FrameInfoOpeningConfig();
            // A new GUID per call means no stored configuration matches the instance, and
            // ApplyConfigToOpening relies on that to tell the instance apart from a chosen stored
            // configuration.
            _currenInstanceConfig.GUID = Guid.NewGuid().ToString();
            _currenInstanceConfig.ConfigurationName = string.Format("Instance of - \"{0}\"", _fOpening.InitialConfigurationName);
            _currenInstanceConfig.IsValid = true;

            // The values exported from the opening are copied into the derived instance config.
            // Any field the export sets overrides the defaults of the new object.
            ReflectionUtils.CopyBaseClassValuesToDerivedClass(ExportSettingsFromOpening.Export(_fOpening), _currenInstanceConfig);

            try
            {
                // The opening type is copied only when the opening's settings are a
                // FrameInfoOpeningConfig. Exceptions here are swallowed, which leaves the default
                // type in place.
                var o = _fOpening.OpeningSettings as FrameInfoOpeningConfig;
                if (o != null)
                {
                    _currenInstanceConfig.OpeningType = o.OpeningType;
                }
            }
            catch {; }


            // In the steel tool the instance is marked as steel, whatever material the export
            // produced.
            if (GLOBAL_STATE.IsSteelTool())
            {
                _currenInstanceConfig.MeterialType = StructuralMaterialType.Steel;
            }

        
             InitFrom(_fOpening, _frame, _doc, _mode, _beamTypesCahce);
        

            _form.SetTitle(titel, _doc, _frame, _fOpening);
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(_form, "ModifyOpeningnWindowSettings.xml");
            _form.ShowDialog();
           
            if (_form.DialogResult.HasValue)
            {
                if (_form.DialogResult.Value)
                {
                    AcceptChanges();
                }
            }
            return _form;
        }

        private void AcceptChanges()
        {

            // The current configuration is read from the manager before persisting and then
            // applied to the opening.
            FrameInfoOpeningConfig a = ((FrameInfoOpeningConfigManagerModifyOpening)_form.OpeningConfigOrJoinedOpeningConfigController).GetCurentConfig();
            _form.WPF.PersistOpeningFromModifyOpeningConfigs(_doc);
           
            ApplyConfigToOpening(a);
        }

        public void InitFrom(FrameOpening fOpening, TotalFrame frame, Document doc, int mode, BeamTypesCahce beamCache)
        {

            _form.MarkConf = MarkConfig.GetConfig(frame.GetConfigurationType());
           
             _form.InitDocumentAndBeams(doc, beamCache, null);

            // The frame configuration data is looked up on the frame's host for the instance's
            // opening type, so the listed configurations match that opening type.
            _form.OpeningConfigOrJoinedOpeningConfigController = new FrameInfoOpeningConfigManagerModifyOpening(_currenInstanceConfig, frame, new BindOpeningConfigToViewHellper(_form, frame.CommonWallFrameInfo.Filter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements), frame.GetFrameConfigurationData(frame.CommonWallFrameInfo.GetFrameHost(doc), _currenInstanceConfig.OpeningType), _form, doc, _currenInstanceConfig.ConfigurationName, GLOBAL_STATE.GetCurrentStructuralMaterialType(), beamCache);
            _form.WPF.OpeningConfigOrJoinedOpeningConfigController = _form.OpeningConfigOrJoinedOpeningConfigController;

        }


        public void BindCurrentConfig(IXmlConfigurationBase config, StructuralMaterialType mt, ConfigurationType ct)
        {
            // The selection is applied to the opening first. InitFrom then builds a new manager,
            // so each selection change replaces the controller on both the form and its WPF view.
            ApplyConfigToOpening(config);
          
            InitFrom(_fOpening, _frame, _doc, _mode,_beamTypesCahce);
            

        }

        private void ApplyConfigToOpening(IXmlConfigurationBase config)
        {
            // Only a stored configuration renames the opening's initial configuration. For
            // example, choosing "Std" sets InitialConfigurationName to "Std", while keeping the
            // instance leaves the name as it was.
            if (_currenInstanceConfig.GUID != config.GUID)
            {
                _fOpening.InitialConfigurationName = config.ConfigurationName;
            }

            FrameOpeningSettingsApplier.ApplyDefault(_fOpening, config as FrameInfoOpeningConfig, _doc, _frame);
          

        }

    }

}
