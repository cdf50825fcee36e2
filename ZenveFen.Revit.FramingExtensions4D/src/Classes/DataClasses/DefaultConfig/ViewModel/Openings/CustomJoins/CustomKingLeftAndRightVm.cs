/*
 * Builds the left and right king stud editors for an opening's custom king setup and keeps them in
 * step. CreateRuleParameters must run first: it creates both CustomKingVmBase editors from the
 * config's left and right king types, adds a symmetry toggle to the left editor, and sets the
 * initial visibility and captions. Changing that toggle calls Sync, which hides or shows the right
 * editor and renames the tabs. UpdateCustomJoinParameters writes both editors back into the shared
 * opening config and, when the toggle is on, replaces the right king type with an XML clone of the
 * left.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using Prism.Events;
using ZenveFen.Revit.FramingExtensions4D.Properties;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
    public class CustomKingLeftAndRightVm
    {
        /// <summary>
        /// Shared opening configuration: its CustomKingType is read when the editors are built and
        /// written back by UpdateCustomJoinParameters.
        /// </summary>
        private readonly DefaultOpeningFrameInfoBase _openingConfig;
        private IEventAggregator _eventAggregator;

        public CustomKingVmBase LeftKingsVm { get; set; }

        public CustomKingVmBase RightKingsVm { get; set; }

        public CustomKingLeftAndRightVm(DefaultOpeningFrameInfoBase openingConfig, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _openingConfig = openingConfig;
        }

        public void Sync(bool kingsAreSymetrical)
        {
            SetVisibilityAndNames(kingsAreSymetrical);
        }

        /// <summary>
        /// LeftKingsVm is used without a null check, so CreateRuleParameters must have run first.
        /// With symmetry on, the right editor is hidden and the left caption ends in " Left &amp;
        /// Right". With it off, both editors are shown and captioned " Left" and " Right".
        /// </summary>
        private void SetVisibilityAndNames(bool kingsAreSymetrical)
        {
            if (RightKingsVm != null)
                RightKingsVm.IsVisible = !kingsAreSymetrical;

            if (kingsAreSymetrical)
            {
                LeftKingsVm.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionKingTabName") + " Left & Right";
            }
            else
            {
                LeftKingsVm.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionKingTabName") + " Left";
                RightKingsVm.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionKingTabName") + " Right";
            }
        }

        /// <summary>
        /// The result is a nullable bool, so a sender that is not a RuleParameterExtended gives
        /// null and nothing changes.
        /// </summary>
        private void KingsAreSymetricalChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var newValue = (sender as RuleParameterExtended)?.GetValueBoolean();
            if (newValue != null)
            {
                Sync(newValue.Value);
            }
        }

        
        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache,
            ConfigurationType ct, StructuralMaterialType mt,
            bool isInstanceConfiguration, TypesFilter typesFilter, bool extendEndsEnabled
            )
        {
            LeftKingsVm =
                new CustomKingVmBase(_openingConfig.CustomKingType.CustomKingTypeLeft, extendEndsEnabled, StudType.KingStud, isInstanceConfiguration, typesFilter, doc, true, _eventAggregator);
            LeftKingsVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);
            
            RightKingsVm = new CustomKingVmBase(_openingConfig.CustomKingType.CustomKingTypeRight,
                extendEndsEnabled, StudType.KingStud, isInstanceConfiguration, typesFilter, doc, false, _eventAggregator);
            RightKingsVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);
            
            // The toggle starts from the stored IsSymetrical value. UpdateCustomJoinParameters
            // looks it up by the key "rpKingsAreSymetrical" in the left editor, so both names must
            // stay identical.
            var rpKingsArerpKingsAreSymetrical = RuleParameterExtended.CreateBooleanParameter("rpKingsAreSymetrical",
                FramingLocalizationUtils.GetString("globalCaptionKingsAreSymetrical"), _openingConfig.CustomKingType.IsSymetrical,
                true);
            // The handler is wrapped by EventHandlerUtils.MakeWeakSpecial, which receives a lambda
            // that can remove it from PropertyChanged again.
            rpKingsArerpKingsAreSymetrical.PropertyChanged += 
                EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(
                KingsAreSymetricalChanged, h => rpKingsArerpKingsAreSymetrical.PropertyChanged -= h);
            // The toggle goes only into the left editor, at index 0, so it stays on screen when
            // the right editor is hidden.
            LeftKingsVm.RuleParameters.Insert(0, rpKingsArerpKingsAreSymetrical);

            // Applies the stored state right away, because the handler only runs on later changes
            // to the toggle.
            SetVisibilityAndNames(_openingConfig.CustomKingType.IsSymetrical);


        }

        /// <summary>
        /// Order matters. Both editors flush their values first, then the toggle is read. If it is
        /// on, the right king type that was just written is then overwritten by the left one.
        /// </summary>
        public void UpdateCustomJoinParameters()
        {
            LeftKingsVm.UpdateCustomJoinParameters();
            RightKingsVm.UpdateCustomJoinParameters();

            _openingConfig.CustomKingType.IsSymetrical =
                LeftKingsVm.RuleParameters.FindParameter("rpKingsAreSymetrical").GetValueBoolean();

            if (_openingConfig.CustomKingType.IsSymetrical)
            {
                _openingConfig.CustomKingType.CustomKingTypeRight = ObjectCopier.CloneXML(
                    _openingConfig.CustomKingType.CustomKingTypeLeft);
            }

        }

        /// <summary>
        /// Each beam-type parameter (name starting with the editor's GroupName plus "ruleBeamType")
        /// has its current ValueString assigned back, so its setter runs again without a new value.
        /// Each side has its own try block, so an exception on the left still lets the right side
        /// run, and every exception is swallowed.
        /// </summary>
        public void ReTriggerBeamTypesOpening()
        {
            try
            {
                foreach (var ruleParam in LeftKingsVm.RuleParameters.Where(x => x.Name.StartsWith(LeftKingsVm.GroupName + "ruleBeamType")))
                {
                    ruleParam.ValueString = ruleParam.ValueString;
                }
            }
            catch
            {
            }

            try
            {
                foreach (var ruleParam in RightKingsVm.RuleParameters.Where(x => x.Name.StartsWith(RightKingsVm.GroupName + "ruleBeamType")))
                {
                    ruleParam.ValueString = ruleParam.ValueString;
                }
            }
            catch
            {
            }
        }
    }
}
