/*
 * Holds two dialog flows for joined openings. JoinedOpeningSubOpeningModifyer lets the user select
 * one opening inside a joined opening, finds it in the frame by its unique id, shows the
 * single-opening configuration dialog and rebuilds the frame when that dialog is accepted.
 * ModifyJoinedOpeningChooseConfigurationController edits a JoinedOpeningConfig. It temporarily
 * renames the passed config and suffixes its GUID so the manager lists it as a separate instance,
 * builds a JoinedOpeningConfigManagerModifyJoinedOpening for the window and shows it modally. On
 * OK it either keeps the edited object or returns another chosen configuration through ref. On any
 * other result it restores the original name and GUID.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using System;
using ZenveFen.Common.UI;

using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;


using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Properties;
using Autodesk.Revit.ApplicationServices;
using ZenveFen.ElementUtils;
using Ac.ProgressBar;
using Ac.Mui;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Convert;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Revit.Extentions;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.JoinedOpenings.Modify
{
    public class JoinedOpeningSubOpeningModifyer
    {
        Autodesk.Revit.UI.UIDocument _uiDoc;
        Autodesk.Revit.DB.Document _doc;

        public JoinedOpeningSubOpeningModifyer(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
        }

        public Result PromptToModifySubOpeningOfJoinedOpening()
        {
            Result r = Result.Succeeded;
            try
            {
                // The shared beam cache is rebuilt before selection, and the same cache is passed
                // on to the dialog.
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, true);
                WallAndFrames s;

                string uid;




                var filter = new SingleOpeningInJoinedOpeningSelectionFilter();


                List<Element> elements = SelectionUtils.GetSelectedElementsOrPrompt(_uiDoc, filter, Localization.GetString("messageSelectOpening"));
                // If more than one element was already selected, the selection is cleared and the
                // user is prompted again. Only a result of exactly one element goes further.
                if (elements.Count > 1)
                {
                    SelectionUtils.ClearSelection(_uiDoc);
                    elements = SelectionUtils.GetSelectedElementsOrPrompt(_uiDoc, filter, Localization.GetString("messageSelectOpening"));

                }
                if (elements.Count == 1)
                {
                    // The opening's unique id comes back through uid. A blank id ends the command
                    // without opening the dialog.
                    s = filter.GetSelectedOpeningAndFrame(elements[0], out uid);
                    if (!string.IsNullOrWhiteSpace(uid))
                    {
                        if (s != null && s.FrameHost != null)
                        {
                            // Only the first frame of the resolved host is searched for the
                            // opening.
                            return PromptToChangeOpeningParameters(s.Frames[0], s.FrameHost, uid, GLOBAL_SETTINGS.GlobalBeamsCache);

                        }

                    }
                }





            }
            catch { ;
            }
            return r;
        }

        private Result PromptToChangeOpeningParameters(TotalFrame frame, Classes.Framing.FramingServices.FramingHost frameHost, string openingUid, BeamTypesCahce beamCache)
        {
            try
            {
                if (frame != null)
                {


                    // A missing opening skips the dialog, and the method falls through to
                    // Succeeded.
                    FrameOpening opening = frame.SearchOpening(openingUid, frameHost, true);
                    if (opening != null)
                    {
                        MainWindow form = ShowModifyOpeningForm(opening, frame, _doc, beamCache);

                        // A dialog closed without a result, or with false, ends as Cancelled. The
                        // configuration changes themselves were already applied by the controller
                        // before it returned the form.
                        if (form.DialogResult.HasValue)
                        {
                            if (form.DialogResult.Value)
                            {
                                var fu = new FramingUpdater(frameHost, frame);
                                // The frame is rebuilt after the controller has applied the
                                // accepted configuration to the opening.
                                if (!fu.UpdateFrame(frame))
                                {
                                    return Result.Succeeded;

                                }
                            }
                        }
                        return Result.Cancelled;
                    }
                }
            }
            catch {; }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }
            return Result.Succeeded;
        }

        public static MainWindow ShowModifyOpeningForm(FrameOpening fOpening, TotalFrame frame, Document doc, BeamTypesCahce beamCache)
        {
            // The returned form is only used so the caller can read DialogResult.
            return (new ModifyOpeningChooseConfigurationController(fOpening, frame, doc, beamCache)).ShowModifyOpeningForm();



        }

    }

    public class ModifyJoinedOpeningChooseConfigurationController : IBindCondigurationToFramingWindow
    {

  

        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly BeamTypesCahce _beamTypesCahce;
        private MainWindow _form;
        private readonly FramingHost _host;

        /// <summary>
        /// This is the same object the caller passed in. It carries the temporary instance name and
        /// GUID while the dialog is open.
        /// </summary>
        private JoinedOpeningConfig _joinedOpeningConfigToModify;
        /// <summary>
        /// The original name and GUID are kept so they can be written back on every exit, whether
        /// the dialog is accepted or cancelled.
        /// </summary>
        private String _originalConfigurationName;
        private String _originalConfigurationGuid;

        public ModifyJoinedOpeningChooseConfigurationController(TotalFrame frame, FramingHost host, Document doc, BeamTypesCahce beamCache)
        {
          
            _host = host;
            _beamTypesCahce = beamCache;
            _doc = doc;
            _frame = frame;
        }

        public bool ShowModifyOpeningForm(ref JoinedOpeningConfig joinedOpeningConfig)
        {
            _joinedOpeningConfigToModify = joinedOpeningConfig;
            _form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
            var validator = new FrameCongihurationMissingTypesValidator(_form, _doc);
            _form.HideTreeView();
            _form.HideMaterialClass();
            _form.HideConfigurationButtons();

            var titel = "";
            // The window size is fixed here. BindWindowSettingsToFile below may then apply stored
            // settings to the window.
            _form.Width = 810;

            _form.Height = 750;
            
            _originalConfigurationName = _joinedOpeningConfigToModify.ConfigurationName;
            _originalConfigurationGuid = _joinedOpeningConfigToModify.GUID;
            // For example, a config named Wall with GUID g1 becomes "Instance of - "Wall"" with
            // GUID "g1Instance". No stored configuration matches that GUID, so the manager inserts
            // the instance first in its list, and the new name is also what it activates.
            _joinedOpeningConfigToModify.ConfigurationName = string.Format("Instance of - \"{0}\"", _joinedOpeningConfigToModify.ConfigurationName);
            _joinedOpeningConfigToModify.IsValid = true;
            _joinedOpeningConfigToModify.GUID = _joinedOpeningConfigToModify.GUID + "Instance";
            
            // Must run after the rename, because InitFrom passes the current ConfigurationName as
            // the configuration to activate.
            InitFrom(_doc, _beamTypesCahce, joinedOpeningConfig.JoinType);




            _form.SetTitle(titel, _doc, _frame);
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(_form, "OpeningWindowSettings.xml");
            _form.ShowDialog();
            if (_form.DialogResult.HasValue)
            {
                if (_form.DialogResult.Value)
                {
                    AcceptChanges(ref joinedOpeningConfig);

                    return true;
                }
            }
            // On cancel or close the object is returned unmodified in name and GUID. Any field
            // edits made through the window stay on it.
            _joinedOpeningConfigToModify.ConfigurationName = _originalConfigurationName;
            _joinedOpeningConfigToModify.GUID = _originalConfigurationGuid;
            return false;
        }

        private void AcceptChanges(ref JoinedOpeningConfig joinedOpeningConfig)
        {
            // Opening defaults are persisted before the current selection is read from the
            // manager.
            _form.WPF.PersistDefaultSettingsOpening(_doc, true);
            JoinedOpeningConfig currentConfig = (_form.OpeningConfigOrJoinedOpeningConfigController as JoinedOpeningConfigManagerModifyJoinedOpening).GetCurentConfig();

            // The same GUID means the user kept the instance entry. The edits already sit on the
            // caller's object, which is the same reference as _joinedOpeningConfigToModify, so
            // only the name and GUID are restored.
            if (currentConfig.GUID == _joinedOpeningConfigToModify.GUID)
            {
                joinedOpeningConfig.ConfigurationName = _originalConfigurationName;
                joinedOpeningConfig.GUID = _originalConfigurationGuid;
            }
            else
            {
                // The user switched to another configuration. The original object gets its name
                // and GUID back, and the caller's reference is replaced by the chosen one, which
                // the caller in JoinedOpeningModifyer then clones into the joins.
                _joinedOpeningConfigToModify.ConfigurationName = _originalConfigurationName;
                _joinedOpeningConfigToModify.GUID = _originalConfigurationGuid;
                joinedOpeningConfig = currentConfig;
            }
        }

        public void InitFrom(Document doc, BeamTypesCahce beamCache, OpeningOpeningJoinType joinType)
        {
            // The frame's configuration data is taken for the Window opening type, and its join
            // type is overwritten with that of the config being edited.
            FrameConfigurationData j = _frame.GetFrameConfigurationData(_host, WallOpeningType.Window);
            j.OpeningToOpeningJoinType = joinType;
            _form.InitDocumentAndBeams(doc, beamCache, null);
            // The window itself is passed as the binding implementation, and the same controller
            // is then shared with the WPF view.
            _form.OpeningConfigOrJoinedOpeningConfigController = new JoinedOpeningConfigManagerModifyJoinedOpening(_joinedOpeningConfigToModify,  j, _form, doc, _joinedOpeningConfigToModify.ConfigurationName, GLOBAL_STATE.GetCurrentStructuralMaterialType(), beamCache,_form);
            _form.WPF.OpeningConfigOrJoinedOpeningConfigController = _form.OpeningConfigOrJoinedOpeningConfigController;
        }

        public void BindCurrentConfig(IXmlConfigurationBase configBase, StructuralMaterialType mt, ConfigurationType ct)
        {
            var config = configBase as JoinedOpeningConfig;
            // A new WPF view is built for the selected joined configuration and wired to the
            // form's existing multi-config and opening controllers, so a selection change replaces
            // the displayed view.
            _form.WPF = new DefaultFrameInfoWPF(config.JoinType, new DefaultFrameInfo(), _frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, config, _doc, GLOBAL_SETTINGS.GlobalBeamsCache, _form, GLOBAL_STATE.FRAME_HOST_TYPE, ConfigurationType.Wood, GLOBAL_STATE.GetCurrentStructuralMaterialType(), _frame.CommonWallFrameInfo.Filter)
            {
                FormMultiConfigController = _form._ConfigController,
                OpeningConfigOrJoinedOpeningConfigController = _form.OpeningConfigOrJoinedOpeningConfigController
            };
        }




    }







}
