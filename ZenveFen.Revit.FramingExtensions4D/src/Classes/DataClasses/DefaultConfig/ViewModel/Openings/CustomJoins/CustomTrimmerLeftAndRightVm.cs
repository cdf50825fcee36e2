/*
 * Builds the left and right trimmer stud editors for an opening's custom trimmer setup and keeps
 * them in step with a symmetry toggle. CreateRuleParameters creates both CustomTrimmerVmBase
 * editors from the trimmer type's left and right entries. Each editor gets a callback that asks
 * whether the king type on the same side HasCount. A toggle inserted into the left editor drives
 * Sync, which hides the right editor and renames the tabs. UpdateCustomJoinParameters saves both
 * editors and, when the toggle is on, replaces the right trimmer type with an XML clone of the
 * left.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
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
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
    public class CustomTrimmerLeftAndRightVm
    {
        private readonly DefaultOpeningFrameInfoBase _openingConfig;
        /// <summary>
        /// Taken once from the config in the constructor. All trimmer reads and writes in this
        /// class go through this reference, not through openingConfig.CustomTrimmerType.
        /// </summary>
        private readonly CustomTrimmerType _customTrimmerType;
        private IEventAggregator _eventAggregator;

        public CustomTrimmerVmBase LeftTrimmersVm { get; set; }

        public CustomTrimmerVmBase RightTrimmersVm { get; set; }

        public CustomTrimmerLeftAndRightVm(DefaultOpeningFrameInfoBase openingConfig, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _openingConfig = openingConfig;
            _customTrimmerType = openingConfig.CustomTrimmerType;
        }

        public void Sync(bool trimmersAreSymetrical)
        {
            SetVisibilityAndNames(trimmersAreSymetrical);
        }


        /// <summary>
        /// Every editor is null-checked here, so calling this before CreateRuleParameters does
        /// nothing. With symmetry on, the right editor is hidden and the left caption becomes the
        /// trimmer caption plus " Left &amp; Right".
        /// </summary>
        private void SetVisibilityAndNames(bool trimmersAreSymetrical)
        {
            if (RightTrimmersVm != null)
                RightTrimmersVm.IsVisible = !trimmersAreSymetrical;

            if (trimmersAreSymetrical)
            {
                if (LeftTrimmersVm != null)
                    LeftTrimmersVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer") + " Left & Right";
            }
            else
            {
                if (LeftTrimmersVm != null)
                    LeftTrimmersVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer") + " Left";
                if (RightTrimmersVm != null)
                    RightTrimmersVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer") + " Right" ;
            }
        }


        /// <summary>
        /// The nullable result means a sender that is not a RuleParameterExtended is ignored.
        /// </summary>
        private void TrimmersAreSymetricalChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var newValue = (sender as RuleParameterExtended)?.GetValueBoolean();
            if (newValue != null)
            {
                Sync(newValue.Value);
            }
        }

        
        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache,
            ConfigurationType ct, StructuralMaterialType mt, bool isInstanceConfiguration, TypesFilter typesFilter, bool extendEndsEnabled
            )
        {
            // The HasCount callbacks are lambdas, so they read _openingConfig.CustomKingType each
            // time the editor calls them, not when the editor is built. Later king edits are
            // therefore seen.
            LeftTrimmersVm = new CustomTrimmerVmBase(_customTrimmerType.CustomTypeLeft, extendEndsEnabled, StudType.TrimmerStud, isInstanceConfiguration, typesFilter, doc, true,
                () => _openingConfig.CustomKingType.HasCount(FrameSide.Left), _eventAggregator);
            LeftTrimmersVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);

            RightTrimmersVm = new CustomTrimmerVmBase(_customTrimmerType.CustomTypeRight, extendEndsEnabled, StudType.TrimmerStud, isInstanceConfiguration, typesFilter, doc, false,
                () => _openingConfig.CustomKingType.HasCount(FrameSide.Right), _eventAggregator);
            RightTrimmersVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);
            
            // Keyed "rpAreSymetrical", which differs from the king toggle's key.
            // UpdateCustomJoinParameters must look it up under this exact name.
            var rpTrimmersAreSymetrical = RuleParameterExtended.CreateBooleanParameter("rpAreSymetrical",
                FramingLocalizationUtils.GetString("globalCaptionTrimmersAreSymetrical"), _customTrimmerType.IsSymetrical,
                true);
            rpTrimmersAreSymetrical.PropertyChanged += 
                EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(
                TrimmersAreSymetricalChanged, h => rpTrimmersAreSymetrical.PropertyChanged -= h);
            // Inserted at index 0 of the left editor only, so the toggle stays reachable while the
            // right editor is hidden.
            LeftTrimmersVm.RuleParameters.Insert(0, rpTrimmersAreSymetrical);

            // Sets the initial visibility and captions from the stored value, since the handler
            // fires only on later changes.
            SetVisibilityAndNames(_customTrimmerType.IsSymetrical);


        }

        /// <summary>
        /// Both editors flush first. Only then is the toggle read, so a symmetrical save replaces
        /// whatever the right editor just wrote.
        /// </summary>
        public void UpdateCustomJoinParameters()
        {

            LeftTrimmersVm.UpdateCustomJoinParameters();
            RightTrimmersVm.UpdateCustomJoinParameters();

            // FindParameter's result is used without a null check, so the toggle must already
            // exist in the left editor from CreateRuleParameters.
            _customTrimmerType.IsSymetrical = LeftTrimmersVm.RuleParameters.FindParameter("rpAreSymetrical").GetValueBoolean();
            if (_customTrimmerType.IsSymetrical)
            {
                // With symmetry on, the right trimmer type becomes an XML clone of the left, so
                // left and right are saved with matching settings.
                _customTrimmerType.CustomTypeRight = ObjectCopier.CloneXML(
                    _customTrimmerType.CustomTypeLeft);
            }

        }

        /// <summary>
        /// Assigns each beam-type parameter its own ValueString again, so the setter runs without a
        /// new value. The left and right sides are in separate try blocks, so a failure on one side
        /// does not stop the other, and any exception is discarded.
        /// </summary>
        public void ReTriggerBeamTypesOpening()
        {
            try
            {
                foreach (var ruleParam in LeftTrimmersVm.RuleParameters.Where(x => x.Name.StartsWith(LeftTrimmersVm.GroupName + "ruleBeamType")))
                {
                    ruleParam.ValueString = ruleParam.ValueString;
                }
            }
            catch
            {
            }

            try
            {
                foreach (var ruleParam in RightTrimmersVm.RuleParameters.Where(x => x.Name.StartsWith(RightTrimmersVm.GroupName + "ruleBeamType")))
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
