/*
 * Shows the trimmer settings of a joined opening, window to window or door to window, as rule
 * parameters and writes edits back into the joined opening config. The static
 * UseCutsomJoinTrimmers flag picks one of two layouts. In the first, a single main trimmer type
 * sits at index 0 and its choice can be broadcast through the event aggregator. In the second,
 * each of the left, center, right and rotated center blocks has its own layered types, numbered
 * from 1 by a running index. CreateRuleParameters builds the rules, PropertyChangedMy reacts to
 * edits, and UpdateFromRuleParameters reads them back using the same names and indexes, so the
 * flag must keep one value across these calls.
 */
using System;
using System.Linq;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /*************************************************/
    public class JoinedTrimmerVM : JoinedOpenigComponentWithTypeVM
    {
        /// <summary>
        /// Helper that adds the stud count, row and position rules. It is created only in the
        /// layered layout and stays null otherwise.
        /// </summary>
        private TrimmerBaseVm trimmerBaseDecorator;
        private Document _doc;
        private readonly Prism.Events.IEventAggregator _eventAggregator;
        /// <summary>
        /// Main trimmer type shared with the config in the custom layout; it is read again on each
        /// update and on each broadcast.
        /// </summary>
        private SerizlizedMainTrimmerType _mainTrimmerType = null;

        /// <summary>
        /// Being static, this layout choice is shared by every instance.
        /// </summary>
        public static bool UseCutsomJoinTrimmers = true;
        #region props
        /// <summary>
        /// Localization key prefix for the caption of each type; the type's index is appended to
        /// the key itself before lookup.
        /// </summary>
        private string _beamTypeCaptionTemplate = globalConstants.globalCaptionTypeWWJoin;

        #endregion



        /*************************************************/
        public JoinedTrimmerVM(CommonControls.Filtering.Implementations.Persistance.TypesFilter typesFilter,
        Prism.Events.IEventAggregator eventAggregator,
        Document doc)
            : base(typesFilter)
        {

            _typesFilter = typesFilter;
            GroupName = TrimmerVM.GroupNameConst;
            StudsType = Mark.StudType.TrimmerStud;
            DisplayName = "Trimmer - Common";
            TAG = "JoinedTrimmerCustomType";
            _eventAggregator = eventAggregator;
            _doc = doc;
        }




        /*************************************************/
        public void CreateRuleParameters(JoinedOpeningConfig joinedOpeningConfig, Document doc,
            Util.BeamTypesCahce beamCache, Config.ConfigurationType ct)
        {
            // Door-to-window joins switch the caption key before Init, so the layered type labels
            // use the door variant.
            if (joinedOpeningConfig.JoinType == OpeningOpeningJoinType.DoorToWindow)
            {
                _beamTypeCaptionTemplate = globalConstants.globalCaptionTypeWDJoin;
            }
            Init(doc, beamCache, ct, joinedOpeningConfig);


            // Built by hand so its visibility can follow the global depth-by-core setting. Its
            // name carries the group prefix that UpdateFromRuleParameters looks up.
            RuleParameterExtended wib = new RuleParameterExtended();
            wib.IsVisible = GLOBAL_SETTINGS.DEPTH_BY_CORE_IS_VISBLE_FOR_OPENINGS;
            wib.Group = GroupName;
            wib.Name = GroupName + "ruleIncludeOpeningSideOffsets";
            wib.Caption = ComponentWithTypeVM.GroupIdent + Localization.GetString(globalConstants.globalCaptionIncludeOpeningSideOffsets);
            // The bool is stored as its string form and typed as bool on the next line.
            wib.ValueString = Convert.ToString(joinedOpeningConfig.Trimmer.IncludeOpeningSideOffsets);
            wib.SetDataType(typeof(bool));
            RuleParameters.Add(wib);
            // Unlike the rule above, this name has no group prefix.
            RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter("IsPreassembled", ComponentWithTypeVM.GroupIdent + FramingLocalizationUtils.GetString(globalConstants.globalCaptionPreassembled), joinedOpeningConfig.Trimmer.IsPreassembled));


            if (UseCutsomJoinTrimmers)
            {
                // A missing main type is created and attached to the config, so later updates land
                // in the config and not in a detached object.
                _mainTrimmerType = joinedOpeningConfig.Trimmer.MainTrimmerType;
                if (_mainTrimmerType == null)
                {
                    _mainTrimmerType = new SerizlizedMainTrimmerType();
                    joinedOpeningConfig.Trimmer.MainTrimmerType = _mainTrimmerType;
                }
                var rp = RuleParameterExtended.CreateBooleanParameter("rpCopyThisTypeToAllTrimmers", ComponentWithTypeVM.GroupIdent + Localization.GetString(globalConstants.globalCaptionUseForAllTrimmers), _mainTrimmerType.CopyThisTypeToAllTrimmers, true);
                RuleParameters.Add(rp);



                // Index 0 gives names such as ruleBeamType0 and ruleWidth0. The layered layout
                // starts at 1, and updates read back index 0.
                const int index = 0;
                string nr = index.ToString();
                string label3 = AddBeamTypeRule("ruleBeamType" + nr, Localization.GetString(globalConstants.globalCaptionMainTypeOfTrimmers), _mainTrimmerType, nr, GLOBAL_STATE.GetCurrentStructuralMaterialType(), _typesFilter);
                var type1 = FillTypeDimensions(_mainTrimmerType, label3);
                var dUnitType3 = FramingBeamUtils.GetBParameterUnitType(type1);
                var dUnitType4 = FramingBeamUtils.GetHParameterUnitType(type1);
                AddBeamWidthRule(_mainTrimmerType, "ruleWidth" + nr, Localization.GetString(globalConstants.ruleWidth), dUnitType3);
                AddBeamDepthRule(_mainTrimmerType, "ruleDepth" + nr, Localization.GetString(globalConstants.ruleDepth), dUnitType4);
                AddDepthByCoreRule(_mainTrimmerType, index);

                // Runs the change handler once for the type rule so its dependent entries start in
                // step; if no rule has that name, null is passed.
                PropertyChangedMy(RuleParameters.FirstOrDefault(x => x.Name == GroupName + "TrimmerType" + nr), null);
                // Returning here skips the layered blocks, which leaves trimmerBaseDecorator null.
                return;
            }


            trimmerBaseDecorator = new TrimmerBaseVm(this);

            // One running index is shared by all four blocks through ref. With two left types and
            // one center type, left uses 1 and 2, center uses 3, and right starts at 4.
            int ind = 1;
            AddTrimmerBlock(joinedOpeningConfig.Trimmer.Left, ref ind);
            AddTrimmerBlock(joinedOpeningConfig.Trimmer.Center, ref ind);
            AddTrimmerBlock(joinedOpeningConfig.Trimmer.Right, ref ind);
            // Only the rotated center block gets the extra 90 degree rotation rule.
            AddTrimmerBlock(joinedOpeningConfig.Trimmer.CenterRotated, ref ind, true);
        }


        private void AddTrimmerBlock(JoinedTrimmerLayeredTypes<SerializedTrimmerItem> joinedTrimmerLayeredTypes, ref int index, bool addRotate90Rule = false)
        {
            try
            {
                // Wood unless the steel tool is active; this material is passed to the type and
                // rotate rules.
                var structuralMaterialType = StructuralMaterialType.Wood;


                if (GLOBAL_STATE.IsSteelTool())
                {
                    structuralMaterialType = StructuralMaterialType.Steel;
                }

                // Each serialized type in the block gets its own numbered group: a spacer, type,
                // width, depth, 180 degree rotation and an optional 90 degree rotation. These are
                // followed by depth by core, stud count, row count and the positions of both rows.
                for (int j = 0; j < joinedTrimmerLayeredTypes.Types.Count; j++)
                {
                    AddEmptyRule();
                    var srl_Type = joinedTrimmerLayeredTypes.Types[j];
                    string nr = index.ToString();
                    string label3 = AddBeamTypeRule(
                        "ruleBeamType" + nr, Localization.GetString(_beamTypeCaptionTemplate + nr),
                        srl_Type, nr, structuralMaterialType, this._typesFilter);
                    // The resolved type supplies the unit types used for the width and depth
                    // entries.
                    var type1 = FillTypeDimensions(srl_Type, label3);
                    var dUnitType3 = FramingBeamUtils.GetBParameterUnitType(type1);
                    var dUnitType4 = FramingBeamUtils.GetHParameterUnitType(type1);
                    AddBeamWidthRule(srl_Type, "ruleWidth" + nr, Localization.GetString(globalConstants.ruleWidth), dUnitType3);
                    AddBeamDepthRule(srl_Type, "ruleDepth" + nr, Localization.GetString(globalConstants.ruleDepth), dUnitType4);

                    AddBeamRotateRule(index,
                        Localization.GetString(globalConstants.globalCaptionRotate180),
                        srl_Type, structuralMaterialType);

                    if (addRotate90Rule)
                    {
                        RuleParameterExtended rp = new RuleParameterExtended();
                        rp.Group = GroupName;
                        rp.Name = "ruleRotate90" + index.ToString();
                        rp.Caption = ComponentWithTypeVM.GroupIdent + Localization.GetString(globalConstants.globalCaptionRotate90);
                        rp.ValueString = Convert.ToString(srl_Type.Rotate90);
                        rp.SetDataType(typeof(bool));
                        RuleParameters.Add(rp);
                    }



                    AddDepthByCoreRule(srl_Type, index);
                    trimmerBaseDecorator.AddTrimmerStudCountRule(srl_Type,index);
                    trimmerBaseDecorator.AddTrimmerRowCountRule(srl_Type, index); // кол. рядов тримеров
                    trimmerBaseDecorator.AddTrimmerPositionRule(srl_Type, index, true); // колебания первого ряда
                    trimmerBaseDecorator.AddSecondRowTrimmerPositionRule(srl_Type, index); // колебания второго ряда

                    // Syncs the dependent entries of this type once, as the custom layout does for
                    // index 0.
                    PropertyChangedMy(RuleParameters.FirstOrDefault(x => x.Name == GroupName + "TrimmerType" + nr), null);
                    // Advancing once per type keeps the rule names unique across all four blocks.
                    index = index + 1;
                }
            }
            catch
            {
                // ignored
            }
        }


        /*************************************************/
        public void UpdateFromRuleParameters()
        {
            try
            {
                // Without a trimmer section nothing is read.
                if (joinedOpeningConfig.Trimmer != null)
                {
                    // First throws when the group-prefixed rule is missing. The outer catch then
                    // skips every later assignment in this block.
                    joinedOpeningConfig.Trimmer.IncludeOpeningSideOffsets = _ruleParameters.First(x => x.Name == GroupName + "ruleIncludeOpeningSideOffsets").GetValueBoolean();
                    joinedOpeningConfig.Trimmer.IsPreassembled = _ruleParameters.UpdateBoolean("IsPreassembled", joinedOpeningConfig.Trimmer.IsPreassembled);

                    if (!UseCutsomJoinTrimmers)
                    {
                        // The start indexes follow the running index used in CreateRuleParameters.
                        int ind = 1;
                        joinedOpeningConfig.Trimmer.Left.UpdateFromRuleParameters(_ruleParameters, GroupName, _doc, ind);
                        // Each block starts at the previous start plus that block's type count.
                        // For example, 2 left types and 1 center type give starts of 1, 3 and 4.
                        ind += joinedOpeningConfig.Trimmer.Left.Types.Count;
                        joinedOpeningConfig.Trimmer.Center.UpdateFromRuleParameters(_ruleParameters, GroupName, _doc, ind);
                        ind += joinedOpeningConfig.Trimmer.Center.Types.Count;
                        joinedOpeningConfig.Trimmer.Right.UpdateFromRuleParameters(_ruleParameters, GroupName, _doc, ind);
                        ind += joinedOpeningConfig.Trimmer.Right.Types.Count;
                        joinedOpeningConfig.Trimmer.CenterRotated.UpdateFromRuleParameters(_ruleParameters, GroupName, _doc, ind);

                        // The custom trimmer types are rebuilt from the layered blocks just
                        // updated; only the rotated center passes true.
                        joinedOpeningConfig.Trimmer.LeftCustom = new CustomTrimmerType(joinedOpeningConfig.Trimmer.Left, false);
                        joinedOpeningConfig.Trimmer.CenterCustom = new CustomTrimmerType(joinedOpeningConfig.Trimmer.Center, false);
                        joinedOpeningConfig.Trimmer.RightCustom = new CustomTrimmerType(joinedOpeningConfig.Trimmer.Right, false);
                        joinedOpeningConfig.Trimmer.CenterCustomRotated = new CustomTrimmerType(joinedOpeningConfig.Trimmer.CenterRotated, true);
                    }
                    else
                    {
                        try
                        {
                            // Reads the main type at index 0, the index it was created with.
                            // Failures here are swallowed on their own, so the two assignments
                            // above stay.
                            _mainTrimmerType.UpdateFromRuleParameters(_ruleParameters, GroupName, 0, _doc);
                        }
                        catch {
                            }
                    }
                }
            }
            catch
            {

            }


            if (!UseCutsomJoinTrimmers)
            {
                // Это нужно для обратной совместимости с "Standart - Trimmer"
                // Исправляет количество стоек в обвязке проема с RotatedTrimmers
                try
                {
                    // In all four blocks, each type's right stud count is set equal to its stud
                    // count. This runs even if the update above failed.
                    joinedOpeningConfig.Trimmer.Left.Types.ForEach(x => x.StudCountRight = x.StudCount);
                    joinedOpeningConfig.Trimmer.Center.Types.ForEach(x => x.StudCountRight = x.StudCount);
                    joinedOpeningConfig.Trimmer.Right.Types.ForEach(x => x.StudCountRight = x.StudCount);
                    joinedOpeningConfig.Trimmer.CenterRotated.Types.ForEach(x => x.StudCountRight = x.StudCount);
                }
                catch
                {
                }
            }
        }

        public override void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The base beam type handling runs first for every change.
            BeamTypePropertyChanged(sender, e);
            // Null-conditional because the helper exists only in the layered layout.
            trimmerBaseDecorator?.SecondRowTrimmerTypeVisible(sender, e);

         

            if (UseCutsomJoinTrimmers)
            {
                try
                {

                    // A sender of another type throws on the cast, and a null sender fails on
                    // Name; both end in the empty catch.
                    RuleParameterExtended rule = (RuleParameterExtended)sender;

                    // The prefix match covers the type rules at every index, plus the copy toggle
                    // itself.
                    if (rule.Name.StartsWith(GroupName + "ruleBeamType") || rule.Name == "rpCopyThisTypeToAllTrimmers")
                    {
                        // Reads the copy toggle's current value, with false passed as the fallback
                        // argument.
                        if (_ruleParameters.UpdateBoolean("rpCopyThisTypeToAllTrimmers", false))
                        {
                            // Refreshes the main type from the index 0 rules first, so the
                            // published object carries the values just edited.
                            _mainTrimmerType.UpdateFromRuleParameters(_ruleParameters, GroupName, 0, _doc);
                            // Publishes the main trimmer type on SetTypeForAllJoinedTrimmersEvent
                            // to whatever subscribers the aggregator has.
                            _eventAggregator.GetEvent<SetTypeForAllJoinedTrimmersEvent>().Publish(_mainTrimmerType);


                        }

                    }
                }
                catch
                {
                }
            }
            
        }

        /*************************************************/
        public static CommonControls.Filtering.Implementations.Persistance.TypesFilter InjectAdditionalFilterIfNeeded(
           CommonControls.Filtering.Implementations.Persistance.TypesFilter typesFilter,
           Config.ConfigurationType ct
)
        {
            // Returns the filter it was given, whatever the configuration type.
            return typesFilter;
        }
    }

}
