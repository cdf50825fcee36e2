/*
 * Edits one plate block's settings through a list of rule parameters. These cover whether the
 * plate rotates by slope, its cut type and how many plates run uncut through openings, followed by
 * the custom-join parameters the base class builds for the block. CreateRuleParameters must run
 * first, since every other member reads the list it creates. UpdateFromRuleParameters later copies
 * the edited values back into the plate settings. When the block's items change, the uncut-plate
 * count is clamped to the block's beam count, and top and bottom plate blocks publish an event
 * carrying the block.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Revit.WPFStyles.ObservableCollections;


using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
    public class PlateBlockVm : CustomJoinVmBase
    {
        readonly PlateSettings _plateSettings;
        readonly StudType _studType;
        private readonly bool _newFormulasEnabled;

        /// <summary>
        /// The base receives the block, a standard opening type and an F join type, which
        /// CreateCustomJoinRuleParameters later replaces with T; GroupName and TAG get the same
        /// values for every plate block.
        /// </summary>
        public PlateBlockVm(PlateSettings plateSettings,
            bool extendEndsEnabed, StudType studType, bool isInstanceConfiguration, TypesFilter typesFilter, 
            Document doc,
            bool newFormulasEnabled, 
            IEventAggregator eventAggregator)
            : base(plateSettings.Block, extendEndsEnabed, studType, 
                  isInstanceConfiguration, typesFilter, doc, false, eventAggregator, FrameOpeningType.StandardOpening, WallJoinType.F, false)
        {
            _newFormulasEnabled = newFormulasEnabled;
            _studType = studType;
            _plateSettings = plateSettings;
            GroupName = "NoggingBlock";
            TAG = "Nogging";
        }

        public void CreateRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
        {
            // The rotate parameter shows the inverse of DoNotRotateBySlope and is hidden for top
            // covers, bottom pads and balloon-framed hosts; the uncut-plate count is shown only
            // for bottom plates and bottom pads.
            this.RuleParameters = new ObservableCollectionEx<RuleParameterExtended>()
            {

                RuleParameterExtended.CreateBooleanParameter("DoNotRotateBySlope",
                                                            Ac.Mui.Localization.GetString("globalCaptionRotateBySlope"),
                                                            !_plateSettings.Settings.DoNotRotateBySlope,
                                                            !StudTypeUtilities.IsTopCoverOrBottomPad(_studType)
                                                            && GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.Balloon,
                                                            null,false),

                CreateCutTypeRule(),


                RuleParameterExtended.CreateIntParameter("CountOfUncutPlatesThroughOpening",
                    Ac.Mui.Localization.GetString("globalCaptionCountOfUncutPlatesThroughOpeningRule"),
                    _plateSettings.Settings.CountOfUncutPlatesThroughOpening,
                    StudTypeUtilities.IsBottomPlateOrBottomPad(_studType),
                    null)
            };

            CreateCustomJoinRuleParameters(beamCache, ct, mt);

            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                // Item change handlers are attached only in this branch, so with weak events off
                // the uncut count is clamped just once, at the end of this method.
                this._ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(
                new PropertyChangedEventHandler(this.PropertyChangedMy),
                (h) => _ruleParameters.PropertyChanged -= h));


                this._plateSettings.Block.Definition.Items
                    .PropertyChanged += CustomConnectionItemsPropertyChanged;

                this._plateSettings.Block.Definition.Items
                    .CollectionChanged += CustomConnectionItemsCollectionChanged;
            }
            else
            {
                this._ruleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(this.PropertyChangedMy));
            }

            // Clamps the starting uncut count to the block's current total beam count.
            this.SynchronizeWithRowCount(this.GetCountOfUnSplitPlatesRp(), this._plateSettings.Block.Definition.GetTotalBeamCount());
        }

        public RuleParameterExtended CreateCutTypeRule()
        {
            RuleParameterExtended cutTypeRule =
                            new RuleParameterExtended()
                            {
                                Name = "CutType",
                                Caption = FramingLocalizationUtils.GetString("globalCaptionCutType", ""),
                            };

            // Adds one choice per BridgingCutType value, keyed by its enum name, so
            // UpdateFromRuleParameters can parse the chosen value string back into the enum.
            foreach (BridgingCutType item in Enum.GetValues(typeof(BridgingCutType)))
            {
                cutTypeRule.AddKeyValue(
                    Enum.GetName(typeof(BridgingCutType), item),
                    BridgingCutTypeutils.GetCutTypeCaption(item, BridgingCutTypeSubTypes.PlateWithStuds),
                    "");
            }

            cutTypeRule.ValueString = Enum.GetName(typeof(BridgingCutType), _plateSettings.Settings.CutType);
            cutTypeRule.SetDataType(typeof(string));

            cutTypeRule.ToolTipDescription = "Green";
            // Shown only when new formulas are enabled and the stud type is a top or bottom plate;
            // the value string is set to the stored cut type either way.
            cutTypeRule.IsVisible = _newFormulasEnabled
                                    && StudTypeUtilities.IsTopOrBottomPlate(_studType);
            return cutTypeRule;
        }

        void CustomConnectionItemsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the items' Count clamps again; other property changes and a null
            // argument are ignored.
            if (e?.PropertyName == "Count")
            {
                this.SynchronizeWithRowCount(this.GetCountOfUnSplitPlatesRp(), this._plateSettings.Block.Definition.GetTotalBeamCount());
            }
        }

        void CustomConnectionItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add or remove clamps the count again; only top and bottom plate blocks publish
            // an event, and nothing is published when no aggregator was given.
            this.SynchronizeWithRowCount(this.GetCountOfUnSplitPlatesRp(), this._plateSettings.Block.Definition.GetTotalBeamCount());
            if(_studType == StudType.TopStud)
            {
                _eventAggregator?.GetEvent<TopPlateBlockItemsAddedOrRemovedEvent>().Publish(this._plateSettings.Block);
            }

            if (_studType == StudType.BottomStud)
            {
                _eventAggregator?.GetEvent<BottomPlateBlockItemsAddedOrRemovedEvent>().Publish(this._plateSettings.Block);
            }
        }

        public override void CreateCustomJoinRuleParameters(
                BeamTypesCahce beamCache, ConfigurationType ct, 
                StructuralMaterialType mt,
                bool isReadOnly = true
            )

        {
            // Forces a T join before the base builds the join parameters, replacing the F passed
            // to the base constructor.
            this._connectionType = WallJoinType.T;
            base.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
        }

        public void UpdateFromRuleParameters()
        {
            // The parameter holds the negated flag, so it is negated again when stored: a checked
            // box (true) saves DoNotRotateBySlope as false.
            this._plateSettings.Settings.DoNotRotateBySlope
                = !this._ruleParameters.UpdateBoolean(
                    "DoNotRotateBySlope", !_plateSettings.Settings.DoNotRotateBySlope);

            this._plateSettings.Settings.CountOfUncutPlatesThroughOpening
                = this._ruleParameters.UpdateInt("CountOfUncutPlatesThroughOpening",
                                                _plateSettings.Settings.CountOfUncutPlatesThroughOpening);

            this._plateSettings.Settings.CutType
                = this._ruleParameters.UpdateEnum<BridgingCutType>("CutType", _plateSettings.Settings.CutType);

            this.UpdateCustomJoinParameters();
        }

        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
        }

        private void SynchronizeWithRowCount(RuleParameterExtended rp, int count)
        {
            if (rp != null)
            {
                // Only the upper bound is enforced here: with a value of 3 and 2 beams in the
                // block, the value becomes "2" and the tooltip "maximum2;minimum0"; a null
                // parameter leaves everything unchanged.
                if(rp.GetValueInteger(_plateSettings.Settings.CountOfUncutPlatesThroughOpening) > count)
                {
                    rp.ValueString = count.ToString();
                }
                rp.ToolTipDescription = $"maximum{count};minimum0";
            }
        }

        private RuleParameterExtended GetCountOfUnSplitPlatesRp()
        {
            // Looks the parameter up by name in the list built by CreateRuleParameters, so it
            // depends on that method having run.
            return this._ruleParameters.FindParameter("CountOfUncutPlatesThroughOpening");
        }
    }


    /// <summary>
    /// Prism events carrying the plate block whose items were added or removed; the first is
    /// published for top plates and the second for bottom plates.
    /// </summary>
    public class TopPlateBlockItemsAddedOrRemovedEvent : PubSubEvent<CustomConnectionBase> { }
    public class BottomPlateBlockItemsAddedOrRemovedEvent : PubSubEvent<CustomConnectionBase> { }
}
