/*
 * Builds and syncs the settings tree for the bottom trimmers and bottom cripples of a joined
 * opening. CreateRuleParameters reads a JoinedOpeningConfig and adds one block of beam type,
 * width, depth, rotation, core depth and stud count rules per layered type, left side first and
 * then right. It nests these under two group parameters and keeps a flat copy of both lists in
 * _allParameters. UpdateFromRuleParameters and the change handlers search only that flat copy by
 * name, so they find nothing until CreateRuleParameters has run.
 */
using Ac.Mui;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.WPFStyles;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using OpeningOpeningJoinType = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType;
using System.ComponentModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public class JoinedBottomTrimmerVM : JoinedOpenigComponentWithTypeVM
    {
        /// <summary>
        /// Sets the group, stud type and caption before any parameters exist, so every rule built
        /// later carries this group name.
        /// </summary>
        public JoinedBottomTrimmerVM(TypesFilter typesFilter) : base(typesFilter)
        {
            GroupName = TrimmerVM.GroupNameConst;
            StudsType = StudType.TopTrimmerStud;
            TAG = "CustomDisplayName";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionBottomCriples");
        }

        /// <summary>
        /// Set in CreateRuleParameters after Init and used only by AddBottomTrimmerBlock to add the
        /// stud count rule of each trimmer type.
        /// </summary>
        private TrimmerBaseVm trimmerBaseDecorator;

        /// <summary>
        /// Flat list of every parameter in both nested groups. After CreateRuleParameters,
        /// RuleParameters holds only the two group entries, so name lookups go through this list
        /// instead.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _allParameters = new ObservableCollectionEx<RuleParameterExtended>();

        public void CreateRuleParameters(JoinedOpeningConfig joinedOpeningConfig, Document doc,
            BeamTypesCahce beamCache, ConfigurationType ct)
        {
            ObservableCollectionEx<RuleParameterExtended> parametersToAdd = new ObservableCollectionEx<RuleParameterExtended>();
            ObservableCollectionEx<RuleParameterExtended> listToFilling = new ObservableCollectionEx<RuleParameterExtended>();

            // Both nested lists get PropertyChangedMy as their handler, so edits made inside a
            // group still reach this view model.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                parametersToAdd.SetPropertyChangedEventHandler(
                    EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => _ruleParameters.PropertyChanged -= h));
                listToFilling.SetPropertyChangedEventHandler(
                    EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => _ruleParameters.PropertyChanged -= h));
            }
            else
            {
                parametersToAdd.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));
                listToFilling.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));
            }

            // Hidden group that holds the whole trimmer block (preassembled flag, placement flag
            // and the per-side rules). It holds these through parametersToAdd.
            RuleParameterExtended bottomTrimers = new RuleParameterExtended
            {
                Name = "bottomTrimersGroup",
                Caption = Localization.GetString("globalCaptionTrimmers"),
                ValueObject = parametersToAdd,
                IsVisible = false
            };

            // Visible group for the two mutually exclusive cripple type flags in listToFilling.
            RuleParameterExtended bottomCripples = new RuleParameterExtended
            {
                Name = "bottomCripples",
                Caption = Localization.GetString("globalCaptionBottomCripple"),
                ValueObject = listToFilling
            };

            bottomTrimers.ToolTipDescription = "Black";
            bottomCripples.ToolTipDescription = "Black";

            string nameSideLeft = Localization.GetString("globalCaptionBottomTrimmerLeft");
            string nameSideRight = Localization.GetString("globalCaptionBottomTrimmerRight");

            // For a door-to-window join, the left and right captions become the window side and
            // the door side.
            if (joinedOpeningConfig.JoinType == OpeningOpeningJoinType.DoorToWindow)
            {
                nameSideLeft = Localization.GetString("globalCaptionBottomTrimmerWindowSide");
                nameSideRight = Localization.GetString("globalCaptionBottomTrimmerDoorSide");
            }

            // Init gets the document, cache, configuration type and config before any rule is
            // added, and the decorator is built only after it.
            Init(doc, beamCache, ct, joinedOpeningConfig);

            trimmerBaseDecorator = new TrimmerBaseVm(this);

            // One counter runs across both sides, so rule names stay unique. If the left side has
            // 2 types, they use suffixes 1 and 2, and the right side starts at 3.
            int index = 1;

            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(
                "TopBottomTrimmerIsPreassembled",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionPreassembled"),
                joinedOpeningConfig.BottomTrimmer.IsPreassembled));

            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(
                "DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionDoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow"),
                joinedOpeningConfig.BottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow,
                GLOBAL_SETTINGS.OPEN_ALL_TREE));

            // The order of these calls sets the numbering that UpdateFromRuleParameters repeats:
            // left from 1, right from the left count plus 1.
            AddEmptyRule();
            AddBottomTrimmerBlock(joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes, ref index, nameSideLeft, Localization.GetString("globalCaptionBottomTrimmerStudCount"));
            AddEmptyRule();
            AddBottomTrimmerBlock(joinedOpeningConfig.BottomTrimmer.RightLayeredTypes, ref index, nameSideRight, Localization.GetString("globalCaptionBottomTrimmerStudCount"));

            // Copies everything added so far into the hidden trimmer group's list.
            parametersToAdd.AddRange(RuleParameters);

            // A new collection replaces RuleParameters, so the top level ends up with only the two
            // group entries added below.
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            listToFilling.Add(RuleParameterExtended.CreateBooleanParameter("useFirstBottomTrimmerTypeForBottomCripple",
                ComponentWithTypeVM.GroupIdent +
                Localization.GetString("globalCaptionUseFirstBottomTrimmerTypeForBottomCripple"),
                joinedOpeningConfig.BottomTrimmer.UseFirstTrimerTypeForBottomCripple));
            listToFilling.Add(RuleParameterExtended.CreateBooleanParameter("useSecondBottomTrimmerTypeForBottomCripple",
                ComponentWithTypeVM.GroupIdent +
                Localization.GetString("globalCaptionUseSecondBottomTrimmerTypeForBottomCripple"),
                joinedOpeningConfig.BottomTrimmer.UseSecondTrimerTypeForBottomCripple));

            RuleParameters.Add(bottomTrimers);
            RuleParameters.Add(bottomCripples);
            
            // The flat list keeps trimmer rules first and the two cripple flags last.
            _allParameters.AddRange(parametersToAdd);
            _allParameters.AddRange(listToFilling);
        }

        /// <summary>
        /// Adds one rule block per layered type and advances the shared index once per type.
        /// Because the index is passed by ref, the caller's next block carries on from where this
        /// one stopped.
        /// </summary>
        private void AddBottomTrimmerBlock(TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> layeredTypes, ref int index,
                                           string beamCaption, string studCountCaption)
        {
            for (int typesIter = 0; typesIter < layeredTypes.Types.Count; typesIter++)
            {
                var iter = layeredTypes.Types[typesIter];
                // The running index becomes the name suffix of every rule in this block, for
                // example "ruleWidth3" for the third type overall.
                string paramNameless = index.ToString();

                var filteredTypesNamesCollection = AddBeamTypeRule("ruleBeamType" + paramNameless,
                    beamCaption, iter, paramNameless, GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                    out _, _typesFilter);
                // The width and depth units come from the beam family symbol resolved for this
                // type. Because of this, the dimension rules are added only after the type rule.
                var beamFamilySymbol = FillTypeDimensions(iter, filteredTypesNamesCollection);
                
                UnitType paramUnitTypeB = FramingBeamUtils.GetBParameterUnitType(beamFamilySymbol);
                UnitType paramUnitTypeH = FramingBeamUtils.GetHParameterUnitType(beamFamilySymbol);
                
                AddBeamWidthRule(iter, "ruleWidth" + paramNameless,
                    Localization.GetString("ruleWidth"), paramUnitTypeB);
                AddBeamDepthRule(iter, "ruleDepth" + paramNameless,
                    Localization.GetString("ruleDepth"), paramUnitTypeH);
                AddBeamRotateRule(index, Localization.GetString("globalCaptionRotate180"), iter,
                    GLOBAL_STATE.GetCurrentStructuralMaterialType());
                AddDepthByCoreRule(iter, index);
                // Only one stud count rule per type is added, using studCountCaption.
                trimmerBaseDecorator.AddTrimmerStudCountRule(iter, index, studCountCaption);
                index++;
            }
        }
        public void UpdateFromRuleParameters()
        {
            try
            {
                // The side start indexes must match the running index used for the left and right
                // sides in CreateRuleParameters. Each try block swallows its own failure, so a missing
                // parameter skips only that step and the later settings are still saved.
                if (joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes != null)
                {
                    joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes.UpdateFromRuleParameters(
                        _allParameters, GroupName, _document, 1);
                }

                if (joinedOpeningConfig.BottomTrimmer.RightLayeredTypes != null)
                {
                    joinedOpeningConfig.BottomTrimmer.RightLayeredTypes.UpdateFromRuleParameters(
                        _allParameters, GroupName, _document,
                        (joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes?.Types.Count ?? 0) + 1);
                }
            }
            catch { }

            // Only one stud count is edited per type, so this copies it into StudCountRight for
            // every type on both sides, and the two counts stay equal.
            try
            {
                if (joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes != null)
                {
                    joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes.Types.ForEach(
                        x => x.StudCountRight = x.StudCount);
                }

                if (joinedOpeningConfig.BottomTrimmer.RightLayeredTypes != null)
                {
                    joinedOpeningConfig.BottomTrimmer.RightLayeredTypes.Types.ForEach(
                        x => x.StudCountRight = x.StudCount);
                }
            }
            catch { }

            // If a flag is not found, the exception is swallowed and that flag keeps its previous
            // config value.
            try
            {
                joinedOpeningConfig.BottomTrimmer.UseFirstTrimerTypeForBottomCripple =
                    _allParameters.FindParameter("useFirstBottomTrimmerTypeForBottomCripple").GetValueBoolean();
                joinedOpeningConfig.BottomTrimmer.UseSecondTrimerTypeForBottomCripple =
                    _allParameters.FindParameter("useSecondBottomTrimmerTypeForBottomCripple").GetValueBoolean();
            }
            catch { }

            try
            {
                // The current config value is passed along with the name to UpdateBoolean.
                joinedOpeningConfig.BottomTrimmer.IsPreassembled =
                    _allParameters.UpdateBoolean("TopBottomTrimmerIsPreassembled",
                        joinedOpeningConfig.BottomTrimmer.IsPreassembled);
            }
            catch { }

            try
            {
                joinedOpeningConfig.BottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow = 
                    _allParameters.UpdateBoolean("DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow", 
                        joinedOpeningConfig.BottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow);
            }
            catch { }
        }

        /// <summary>
        /// One handler serves both nested lists. It sends the beam type handling the flat list, so
        /// it can find the width, depth and other rules of a block whichever group they sit in.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            BeamTypePropertyChanged(sender, e, _allParameters);
            UseTrimmerTypeForBottomCrippleChanged(sender, e);
        }

        /// <summary>
        /// Keeps the two cripple flags exclusive: turning one on clears the other. Turning one off
        /// changes nothing, so both may be off.
        /// </summary>
        private void UseTrimmerTypeForBottomCrippleChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                var rpSender = sender as RuleParameterExtended;
                // Only a change to true acts. If writing false to the other flag raises a
                // notification, that notification carries false and matches neither branch, so the
                // flags don't bounce back and forth.
                if (rpSender?.Name == "useFirstBottomTrimmerTypeForBottomCripple" &&
                    rpSender?.GetValueBoolean() == true)
                {
                    var param = _allParameters.FindParameter("useSecondBottomTrimmerTypeForBottomCripple");
                    if (param?.GetValueBoolean() == true)
                    {
                        // The value is written as the string form of false, which is how this
                        // parameter stores its boolean.
                        param.ValueString = false.ToString();
                    }
                }
                else if (rpSender?.Name == "useSecondBottomTrimmerTypeForBottomCripple" &&
                         rpSender?.GetValueBoolean() == true)
                {
                    var param = _allParameters.FindParameter("useFirstBottomTrimmerTypeForBottomCripple");
                    if (param?.GetValueBoolean() == true)
                    {
                        param.ValueString = false.ToString();
                    }
                }
            }
            catch { }
        }
    }
}
