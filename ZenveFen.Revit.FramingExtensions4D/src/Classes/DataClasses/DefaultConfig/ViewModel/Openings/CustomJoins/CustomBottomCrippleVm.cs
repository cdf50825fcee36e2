/*
 * Builds the editable rule parameters for bottom cripple studs under an opening, on top of the
 * shared custom-join view model base, and keeps them in step with a settings object.
 * CreateRuleParameters adds the cripple toggles and the spacing and stud-count entries, then the
 * base join parameters. It then replays the change handler so the read-only states match the
 * stored settings. PropertyChangedCoOpInfo locks or unlocks entries as toggles change, and hands
 * common behaviour to CustomTopCrippleVm. UpdateRuleParameters writes the edited values back into
 * the settings captured at construction, so it only makes sense after CreateRuleParameters has
 * filled the rules.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.ComponentModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Prism.Events;
using System.Linq;
using ZenveFen.CollectionExtensions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
    public class CustomBottomCrippleVm : CustomJoinVmBase
    {
        /// <summary>
        /// Settings read when the rules are built and written to by UpdateRuleParameters.
        /// </summary>
        private BottomCrippleSettings _settings;

        /// <summary>
        /// Passes the block's custom connection to the base as a bottom cripple stud in a standard
        /// opening with a T wall join, with the left flag false.
        /// </summary>
        public CustomBottomCrippleVm(BottomCrippleBlock crippleBlock, bool extendEndsEnabled,
            bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, IEventAggregator eventAggregator)
            : base(crippleBlock.CustomConnection, extendEndsEnabled, StudType.BottomCripleStud,
                isInstanceConfiguration, typesFilter, doc, false, eventAggregator,
                FrameOpeningType.StandardOpening, WallJoinType.T, false)
        {
            _settings = crippleBlock.Settings;
            GroupName = "Top Cripple";
            DisplayName = FramingLocalizationUtils.GetString(globalConstants.globalCaptionBottomCripple);

        }

        public void CreateRuleParameters(BeamTypesCahce beamCache, Config.ConfigurationType ct, StructuralMaterialType mt)
        {
            // Registers the change handler on the rule collection before any rule is added.
            RuleParameters.SetPropertyChanged(PropertyChangedCoOpInfo);

            // Four spaces are put in front of every caption below so these entries sit indented
            // under the group.
            var captionTabName = "    ";
            var rpisAlignBottomCripplesWithTopCripples = RuleParameterExtended.CreateBooleanParameter(
             "AlignBottomCripplesWithTopCripples", captionTabName + Localization.GetString(globalConstants.globalCaptionAlignBottomCripplesWithTopCripples), _settings.AlignBottomCripplesWithTopCripples);
            RuleParameters.Add(rpisAlignBottomCripplesWithTopCripples);


            var rpisDistributeBySpacing = RuleParameterExtended.CreateBooleanParameter(
            "TopCrippleDistributeBySpacing_Rule", captionTabName +
            Localization.GetString(globalConstants.globalCaptionBottomCrippleDistributeBySpacing), _settings.DistributeBySpacing);
            RuleParameters.Add(rpisDistributeBySpacing);

            RuleParameters.Add(CustomTopCrippleVm.CreateCrippleSpacingTypeRule(captionTabName, _settings.SpacingType));
            

            // This length entry holds the spacing, not a count. UpdateRuleParameters reads the
            // same name back into Spacing, so the two names must stay in step.
            RuleParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter(
            "TopCrippleStudCount_Rule", captionTabName + Localization.GetString(globalConstants.globalCaptionBottomCrippleStudSpacing), _settings.Spacing, _doc));

            RuleParameters.Add(RuleParameterExtended.CreateIntParameter("TopCrippleNumberOfStuds_Rule", captionTabName +
            Localization.GetString(globalConstants.globalCaptionBottomCrippleNumberOfStuds), _settings.StudCount));

    

            // The base join parameters are added after the cripple entries, so they appear below
            // them.
            CreateCustomJoinRuleParameters(beamCache, ct, mt, false);


            // Replays the handler once so the read-only flags reflect the loaded settings. The
            // spacing toggle is replayed only when alignment is off, because alignment already
            // locks it.
            PropertyChangedCoOpInfo(rpisAlignBottomCripplesWithTopCripples, null);
            if (!_settings.AlignBottomCripplesWithTopCripples)
                PropertyChangedCoOpInfo(rpisDistributeBySpacing, null);
        }

        private void PropertyChangedCoOpInfo(object sender, PropertyChangedEventArgs e)
        {
            try
            {

                // A sender of another type throws here and the empty catch drops the event; a null
                // sender passes the cast and is skipped by the check below.
                RuleParameterExtended rpEx = (RuleParameterExtended)sender;
                if (rpEx != null)
                {

                    // Здесь выполняем действия независящие от режимов
                     CustomTopCrippleVm.TopCripplePropertyChanges(_ruleParameters, sender);

                    if (rpEx.Name == "AlignBottomCripplesWithTopCripples")
                    {
                        var alignBottomWitTop = rpEx.GetValueBoolean();
                        
                        // With alignment on, every entry except this toggle and the custom join
                        // selector becomes read-only; with it off, they are all unlocked.
                        RuleParameters.Where(x=>x.Name != "AlignBottomCripplesWithTopCripples" && 
                                                  x.Name != "customJoinRuleParameter").ForEachExt(
                            x => x.ReadOnly = alignBottomWitTop);

                        // Unlocking everything would drop the locks that depend on spacing, so the
                        // spacing toggle is replayed to put them back.
                        if (!alignBottomWitTop)
                            PropertyChangedCoOpInfo(RuleParameters.FindParameter("TopCrippleDistributeBySpacing_Rule"),
                                e);
                        return;
                    }

                    if (rpEx.Name == "BottomCrippleDistributeBySpacing_Rule")
                    {
                        // With spacing on, both the count and the spacing entries are locked; with
                        // it off, the count is unlocked and the spacing stays locked.
                        if (rpEx.GetValueBoolean())
                        {
                            _ruleParameters.SetReadOnlyForParameter("BottomCrippleNumberOfStuds_Rule", true);
                            _ruleParameters.SetReadOnlyForParameter("BottomCrippleStudCount_Rule", true);
                        }
                        else
                        {
                            _ruleParameters.SetReadOnlyForParameter("BottomCrippleNumberOfStuds_Rule", false);
                            _ruleParameters.SetReadOnlyForParameter("BottomCrippleStudCount_Rule", true);
                        }

                        return;
                    }

                   
                }
            }
            catch { }
        }


        public void UpdateRuleParameters()
        {
            try
            {
                // Base join values are written first. An exception at any step stops the remaining
                // assignments and is swallowed, so the writes made before it stay.
                UpdateCustomJoinParameters();


                _settings.AlignBottomCripplesWithTopCripples = RuleParameters.UpdateBoolean("AlignBottomCripplesWithTopCripples", _settings.AlignBottomCripplesWithTopCripples);
                _settings.UseTrimmerFamilyForTopCripples = RuleParameters.UpdateBoolean("ruleUseTrimmerFamilyForTopCripples", _settings.UseTrimmerFamilyForTopCripples);
                _settings.DistributeBySpacing = RuleParameters.UpdateBoolean("TopCrippleDistributeBySpacing_Rule", _settings.DistributeBySpacing);
                _settings.StudCount = RuleParameters.UpdateInt("TopCrippleNumberOfStuds_Rule", _settings.StudCount);
                _settings.Spacing = RuleParameters.UpdateDoubleLength("TopCrippleStudCount_Rule", _doc, _settings.Spacing);
                _settings.SpacingType = RuleParameters.UpdateEnum<CrippleSpacingType>("CrippleSpacingType_Rule",
                    _settings.SpacingType);


            }
            catch
            { }
        }
    }

}
