/*
 * View model for the ridge block settings. It builds the block's rule parameters for a T
 * connection and writes edited values back into the block's settings. For ridge studs it adds two
 * extra boolean parameters. When an OtherRidgeSettingsVm is supplied, that view model's plates gap
 * parameter is added to the same list. Updating reads those values back before the shared base
 * parameters are updated.
 */
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;

#pragma warning disable 1591

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.View
{
    /// <summary>
    /// View model.
    /// </summary>
    public class RidgeBlockVm : CustomJoinVmBase
    {
        private readonly RidgeBlock _block;

        private OtherRidgeStudsSettings? _otherSettings;
        private readonly OtherRidgeSettingsVm? _otherSettingsVm;

        /// <summary>
        /// Constructor.
        /// </summary>
        public RidgeBlockVm(RidgeBlock block, bool extendEndsEnabed, StudType studType, bool isInstanceConfiguration, 
            TypesFilter typesFilter, Document doc, IEventAggregator eventAggregator,
            OtherRidgeSettingsVm? otherSettingsVm = null) :
            base(block.Block, extendEndsEnabed, studType, isInstanceConfiguration, typesFilter, doc, false, eventAggregator)
        {
            _otherSettingsVm = otherSettingsVm;
            _block = block;
            GroupName = @"RidgeBlock";
        }

        /// <inheritdoc />
        public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt,
            bool isReadOnly = true)
        {
            _connectionType = WallJoinType.T;

            // Only the RidgeStud type gets the stud rotation and single highest ridge options.
            // Other stud types go straight to the shared parameters.
            if (StudsType == StudType.RidgeStud)
            {
                _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("RotateFacingOfStudToOutsideOfFrame",
                    FramingLocalizationUtils.GetString("globalCaptionRotateStudToAlignWebWithSideOfFrame"), _block.BlockSettings.RotateFacingOfStudToOutsideOfFrame, GLOBAL_STATE.IsSteelTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE));

                _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("AllowOnlyOneHighestRidge",
                    FramingLocalizationUtils.GetString("globalCaptionAllowOnlyOneSteppedHighestRidge"), _block.BlockSettings.AllowOnlyOneHighestRidge, GLOBAL_STATE.IsSteelTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE));
            }

            // The optional view model appends its parameter to this same list before the base
            // parameters are created. It is read back from _ruleParameters in
            // UpdateCustomJoinParameters.
            _otherSettingsVm?.CreateRuleParameters(_ruleParameters);


            // The isReadOnly argument is not passed on; base parameters are always created with
            // false.
            base.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
        }

        /// <summary>
        /// Update parameters.
        /// </summary>
        public override void UpdateCustomJoinParameters()
        {
            try
            {
                // Each call gets the block's current setting as the second argument of
                // UpdateBoolean, and its result is stored back on the block settings.
                _block.BlockSettings.RotateFacingOfStudToOutsideOfFrame = RuleParameters.UpdateBoolean("RotateFacingOfStudToOutsideOfFrame", _block.BlockSettings.RotateFacingOfStudToOutsideOfFrame);
                _block.BlockSettings.AllowOnlyOneHighestRidge = RuleParameters.UpdateBoolean("AllowOnlyOneHighestRidge", _block.BlockSettings.AllowOnlyOneHighestRidge);
                _otherSettingsVm?.UpdateRuleParameters(_ruleParameters);
            }
            catch
            {
                // ignore
            }
            // Base parameters are updated even when reading the ridge-specific values throws,
            // because that exception is discarded above.
            base.UpdateCustomJoinParameters();
        }
    }
}
