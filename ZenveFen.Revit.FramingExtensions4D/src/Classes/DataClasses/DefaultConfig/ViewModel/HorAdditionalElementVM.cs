/*
 * Presents the settings of a horizontal additional element, an array of noggings with its create
 * data, as an editable list of rule parameters, and writes the edited values back. The constructor
 * keeps references to the caller's AdditionalElementCreateData and its NoggingInfo, so later
 * updates change those objects in place. Set showReason before calling CreateRuleParameters,
 * because that method reads it to decide which rows to add. CreateRuleParameters must also run
 * before UpdateFromRuleParameters or PropertyChangedMy, since both use the _doc and
 * _ruleParameters it assigns. While the form is open, PropertyChangedMy keeps captions, read-only
 * flags and linked values in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.CollectionExtensions;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.ElementExtentions.StorageClasses;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes.ByUsage;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Element = Autodesk.Revit.DB.Element;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// View-model for one horizontal additional element; it also acts as the rule-parameter
    /// provider for the shared nogging editing helpers.
    /// </summary>
    public class HorAdditionalElementVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Points to the same NoggingInfo as _createData.NoggingSettings.Settings, so changes made
        /// through either reference reach the same object.
        /// </summary>
        private readonly NoggingInfo _noggingSettings;
        private readonly AdditionalElementCreateData _createData;
        
        /// <summary>
        /// Assigned only in CreateRuleParameters, which builds a new collection on each call; until
        /// then it is null.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }

        private Document _doc;

        /// <summary>
        /// Outside listeners receive each forwarded RuleParameterExtended change through this
        /// delegate at the end of PropertyChangedMy.
        /// </summary>
        [XmlIgnore] public PropertyChangedEventHandler PropertyChangedHandler;

        [XmlIgnore] private TotalFrame _frame;

        private bool _isVisible = true;
        /// <summary>
        /// Read by CreateRuleParameters to decide whether to add the number and delete rows, so it
        /// has to be assigned before that call.
        /// </summary>
        public FormShowReason showReason;
        private ConfigurationType ct;
        /// <summary>
        /// Passed into Array1.CreateRuleParameters, so it decides which stud kind the array
        /// parameters are built for.
        /// </summary>
        private StudType _studsType = StudType.HorAdditionalElementStud;
        private FormShowReason _showReason;
        private bool _extendEndsEnabled;
        /// <summary>
        /// settings is dereferenced at once, so it must not be null even though later code checks
        /// _createData for null; frame may be null, which turns off the segment lookup in
        /// IsPickElementForOffsetEnabled.
        /// </summary>
        public HorAdditionalElementVM(AdditionalElementCreateData settings, TypesFilter typesFilter, bool extendEndsEnabled
            , ConfigurationType ct, TotalFrame frame = null)
            : base(null, InjectAdditionalFilterIfNeeded(typesFilter, ct), ct)
        {
            _extendEndsEnabled = extendEndsEnabled;
            _noggingSettings = settings.NoggingSettings.Settings;
            _createData = settings;
            _frame = frame;
            this.ct = ct;
        }

        /// <summary>
        /// Static because it runs inside the base-constructor argument list, before any instance
        /// state exists.
        /// </summary>
        private static TypesFilter InjectAdditionalFilterIfNeeded(TypesFilter typesFilter, ConfigurationType ct)
        {
            // Adds the OnlyPlate usage filter in every case except siding configurations, WoodLog,
            // and the steel tool; in those three cases the caller's filter is passed through
            // unchanged.
            if (
                !ConfigurationTypeUtils.IsSidingConfiguration(ct) && ct != ConfigurationType.WoodLog
                    && !GLOBAL_STATE.IsSteelTool())
            {
                return new TypesFilterWithAdditionalFilter(typesFilter, FilterByUsage.OnlyPlate, "FilterByUsage.OnlyPlate");
            }
            else
            {
                return typesFilter;
            }
        }

        /// <summary>
        /// Builds the full list in a fixed order: common rules, beam type, rotate-by-slope, short
        /// noggings, array 1 rows, then the offset-from-element group and the split option inserted
        /// before named array rows, and finally the optional number and delete rows.
        /// </summary>
        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, StructuralMaterialType mt)
        {
            var materialCode = String.Empty;
            // A blank GroupUid marks create data that has no group yet, so it starts a new group:
            // one array element, first in its group, with a fresh GUID.
            if (_createData != null && String.IsNullOrWhiteSpace(_createData.GroupUid))
            {
                _createData.NoggingSettings.Settings.Array1.Number = 1;
                _createData.NumberInGroup = 1;
                _createData.GroupUid = Guid.NewGuid().ToString();
            }

            // Keeps a copy of the public showReason as it was when the parameters were built.
            _showReason = showReason;
            
            List<string> familiesStrict = GLOBAL_STATE.GetFamilyFilter(doc, ct, false, false);

            _doc = doc;
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            // With weak events on, the handler is wrapped and given a lambda that removes it from
            // _ruleParameters.PropertyChanged, so the collection does not keep this view-model
            // alive through a strong subscription.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                _ruleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy)
                    .MakeWeakSpecial(h => _ruleParameters.PropertyChanged -= h));
            }
            else
            {
                _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }

            // Adds the rule parameters shared by all type-info view-models; the beam type, nogging
            // and group rows below are added to or inserted into this list.
            CreateRuleParameters(_ruleParameters, doc, materialCode, beamCache, familiesStrict, true, false,
                GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false), null, true, false, true, true, true);

            #region set beam type rules

            RuleParameterExtended beamTypeRule;
            try
            {
                // The beam type rule is named with the nogging group name as a prefix, so
                // GroupName must match the name used when the rule was created, or no rule is
                // found and this block is skipped.
                beamTypeRule =
                    RuleParameters.FindParameter(_noggingSettings.GroupName + "ruleBeamType");
                if (beamTypeRule != null)
                {
                    // Fills the rule's options from the document and beam cache before a value is
                    // chosen, so the check below tests against the current list.
                    DefaultSettingsUtilities.FillBeamTypes(doc, _typesFilter, beamCache, GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                        beamTypeRule, new List<string>(), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false), true, true);
                    try
                    {
                        // Keeps the stored TypeUID when it is still among the options; otherwise
                        // the first option is chosen. Any failure leaves the value as the fill
                        // step set it.
                        if (beamTypeRule.KeyValues.Any(x => x.Key == _noggingSettings.TypeUID))
                        {
                            beamTypeRule.ValueString = _noggingSettings.TypeUID;
                        }
                        else
                        {
                            beamTypeRule.ValueString = beamTypeRule.KeyValues.FirstOrDefault().Key;
                        }
                    }
                    catch {  }
                    
                }
            }
            catch
            {

            }

            #endregion

            // The last argument is true for any host other than a wall frame, or when
            // OPEN_ALL_TREE is set.
            RuleParameters.Add(
                RuleParameterExtended.CreateBooleanParameter(
                    "rotateBySlope",
                    Localization.GetString("globalCaptionRotateBySlope"),
                    _noggingSettings.RotateBySlope,
                    GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame || GLOBAL_SETTINGS.OPEN_ALL_TREE));
            
            var useShortNogging =
                RuleParameterExtended.CreateBooleanParameter(
                    "ruleUseShortNoggings",
                    Localization.GetString("globalCaptionUseShortNoggings"),
                    _noggingSettings.UseShortNoggings);
            RuleParameters.Add(useShortNogging);

            // Array1 makes its parameters with the suffix "1", which is why the names used below
            // end in 1. The group object is kept so the number row can be added to it later.
            var nogging1 = _noggingSettings.Array1.CreateRuleParameters(StudsType, _noggingSettings.RotateBySlope,
                doc, materialCode, ct, "1", true, true);
            RuleParameters.Add(nogging1);
            try
            {
                // This call has its own try, so a failure to find the measure-offsets row does not
                // stop the rows below from being hidden.
                try
                {
                    RuleParameters.SetVisibilityForParameter("ruleMeasureOffsetsTo1", true);
                }
                catch
                {
                    
                }
                // These array options are hidden because this form does not offer them for a
                // horizontal additional element.
                RuleParameters.SetVisibilityForParameter("ruleArrayInRows1", false);
                RuleParameters.SetVisibilityForParameter("ruleArrayNumber1", false);
                RuleParameters.SetVisibilityForParameter("ruleBuildInPlaceFromBottom1", false);
                RuleParameters.SetVisibilityForParameter("ruleBuildInPlaceFromTop1", false);
                RuleParameters.SetVisibilityForParameter("ruleEmpty1", false);

                RuleParameters.SetVisibilityForParameter("ruleFrameSide1", false);

                // Runs the change handler once on the array type so the offset caption matches the
                // value loaded from settings before any user edit.
                PropertyChangedMy(RuleParameters.FindParameter("ruleArrayType1"), null);
                PropertyChangedMy(RuleParameters.FindParameter("ruleBeamType"), null);

#pragma warning disable 219, 168
            }
            catch (Exception ex)
            {
            }
#pragma warning restore 219, 168
#pragma warning disable 219, 168
            try
            {
                if (_createData != null)
                {
                    // This same empty-rule instance is inserted twice below, once before and once
                    // after the offset group.
                    var emptyRule1 = RuleParameterExtended.CreateEmptyRule();
                    var group1 = new RuleParameterExtendedWithCommand()
                    {
                        Name = "pickElementToOffsetFrom",
                        Caption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"),
                        Command = new RelayCommandWithRS(param => CommandClicked(), param => true),
                        CommandCaption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement")
                    };
                    RuleParameterExtended offsetFromSelectedElementRule = new RuleParameterExtended(doc,
                        "offsetFromSelectedElementRule", Localization.GetString("globalCaptionOffsetFromSelectedElement"),
                        UnitType.UT_Length, _createData.OffsetFromSelectedElement, materialCode, true);

                    offsetFromSelectedElementRule.ValidationCallback = Validator.ValidateDouble;
                    // The offset value and the pick button are read-only together whenever
                    // IsPickElementForOffsetEnabled returns false.
                    group1.ReadOnly = offsetFromSelectedElementRule.ReadOnly =
                        !IsPickElementForOffsetEnabled(_createData, _frame);

                    // Each insert goes at the current index of ruleArraySpacing1, which pushes
                    // that row down by one, so the inserted rows keep their written order.
                    // Example: with spacing at index 7, the result is empty(7), offset(8),
                    // pick(9), empty(10), spacing(11).
                    RuleParameters.Insert(RuleParameters.GetIndexOfParameter("ruleArraySpacing1"), emptyRule1);
                    RuleParameters.Insert(RuleParameters.GetIndexOfParameter("ruleArraySpacing1"),
                        offsetFromSelectedElementRule);
                    RuleParameters.Insert(RuleParameters.GetIndexOfParameter("ruleArraySpacing1"), group1);
                    RuleParameters.Insert(RuleParameters.GetIndexOfParameter("ruleArraySpacing1"), emptyRule1);
                }
            }
            catch (Exception ex)
            {
            }

#pragma warning restore 219, 168

#pragma warning disable 219, 168
            try
            {
                if (_createData != null)
                {
                    var splitCrossedStuds = RuleParameterExtended.CreateBooleanParameter(
                        "splitCrossedStudsRule",
                        Localization.GetString("globalCaptionSplitCrossedStuds"),
                        _createData.SplitCrossedStuds);
                    // Placed just before the array offset row; it must exist before the final
                    // short-nogging refresh at the end of this method, which locks it.
                    RuleParameters.Insert(RuleParameters.GetIndexOfParameter("ruleArrayOffset1"), splitCrossedStuds);
                }
            }
            catch (Exception ex)
            {
            }
#pragma warning restore 219, 168

#pragma warning disable 219, 168
            // The number row is only offered when an existing configuration or instance is being
            // changed.
            if (showReason == FormShowReason.ModifyTypeBeforePlacingInstanceConfiguration
                || showReason == FormShowReason.ModifyInstanceConfiguration)
#pragma warning restore 219, 168
            {
                #region add number and delete

#pragma warning disable 219, 168
                try
                {
                    // Falls back to 1 when there is no create data.
                    var number = 1;
                    if (_createData != null)
                    {
                        number = _createData.Number;
                    }
                    // The tooltip description holds the allowed range; PropertyChangedMy later
                    // switches it between 1 to 5 for rows and 1 to 100 otherwise.
                    var number0 = new RuleParameterExtended
                    {
                        Name = "numberRule",
                        Caption = Localization.GetString("globalCaptionNumber"),
                        ValueString = Convert.ToString(number),
                        ToolTipDescription = "maximum5;minimum1"
                    };

                    if (AdditionalElementCreateData.IsRowSituation(_noggingSettings.Rotate90,
                        _noggingSettings.Array1.ArrayInRows))
                    {
                        number0.Caption = Localization.GetString("globalCaptionNumberOfRows");
                    }
                    number0.SetDataType(typeof(Int32));
                    // Added to the array group, not to the top-level list, so it appears among the
                    // array rows.
                    nogging1.Add(number0);
                }
                catch (Exception ex)
                {
                   
                }
#pragma warning restore 219, 168

                #endregion
            }
#pragma warning disable 219, 168
            // Deletion is offered only when an existing instance is being edited and there is
            // create data to mark.
            if (_createData != null && showReason == FormShowReason.ModifyInstanceConfiguration)
#pragma warning restore 219, 168
            {
                // The name has to match the lookup in UpdateFromRuleParameters exactly, or
                // DeleteGroup is never read back.
                var delete = new RuleParameterExtended
                {
                    Name = "deledeGroupRule",
                    Caption = Localization.GetString("buttonDelete"),
                    ValueString = Convert.ToString(_createData.DeleteGroup)
                };
                delete.SetDataType(typeof(Boolean));
                RuleParameters.Add(delete);
            }

            // Applies the short-nogging rule once after splitCrossedStudsRule is in the list. If
            // short noggings are on, the split option is cleared and locked from the start.
            PropertyChangedMy(useShortNogging, null);
        }

        /// <summary>
        /// Starts with both results true and sets one to false only when an original vertical
        /// segment is resolved but cannot be found as a segment of an additional element. With no
        /// frame, or if any step throws, the method returns true.
        /// </summary>
        private bool IsPickElementForOffsetEnabled(AdditionalElementCreateData additionalElementCreateData,
            TotalFrame frame)
        {
            var result1 = true;
            var result2 = true;
            try
            {
                if (_frame != null)
                {
                    // Maps the split stud's instance UID back to its original vertical segment in
                    // the frame; a null result leaves that side's result true.
                    var origStudStart = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame, _doc,
                        additionalElementCreateData.StartSegment.SegmentBeamUID);
                    var origStudEnd = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame, _doc,
                        additionalElementCreateData.StartSegment.SegmentBeamUID);
                    bool IsInAdditionalElement = true; 
                    if (origStudStart != null)
                    {
                        VerticalFrameSegment search1 =
                            SearchInFrameUtils.FindVerticalSegmentBySegmentUid(frame, _doc, origStudStart.UID,
                                IsInAdditionalElement);
                        if (search1 == null)
                        {
                            result1 = false;
                        }
                    }

                    if (origStudEnd != null)
                    {
                        VerticalFrameSegment search2 =
                            SearchInFrameUtils.FindVerticalSegmentBySegmentUid(frame, _doc, origStudEnd.UID,
                                IsInAdditionalElement);
                        if (search2 == null)
                        {
                            result2 = false;
                        }
                    }
                }
            }
            catch
            {
                
            }
            return result1 && result2;
        }


        /// <summary>
        /// Builds a choice list keyed by enum names, so the stored string can be turned back into a
        /// value with Enum.Parse in UpdateFromRuleParameters.
        /// </summary>
        public static RuleParameterExtended CreateFrameSideRule(BraceAddPossiton value, string nameSuffix = "")
        {
            var res = new RuleParameterExtended
            {
                Name = "ruleFrameSide" + nameSuffix,
                Caption = FramingLocalizationUtils.GetString("globalCaptionFrameSide")
            };
            foreach (BraceAddPossiton x in Enum.GetValues(typeof (BraceAddPossiton)))
            {
                // ToCenterSided and the enum's zero value are never offered as choices; the
                // current value is still written as ValueString even if it is one of them.
                if (x != BraceAddPossiton.ToCenterSided && x != default(BraceAddPossiton))
                {
                    // Captions come from the shared brace-position captions, with StudType.INVALID
                    // passed as the stud type.
                    res.AddKeyValue(Enum.GetName(typeof (BraceAddPossiton), x), BraceAddPossitonUtils.GetCaption(x, StudType.INVALID));
                }
            }
            res.ValueString = Enum.GetName(typeof(BraceAddPossiton), value);
            res.SetDataType(typeof(String));
            return res;
        }
        
        private void CommandClicked()
        {
            
        }

        /// <summary>
        /// Copies the edited values back into _createData and _noggingSettings. Each group of reads
        /// has its own try, so a missing or unreadable row leaves that field as it was and does not
        /// stop the reads after it.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            try
            {
                if (_createData != null)
                {
                    // The current value is passed as the fallback, so a missing row keeps the
                    // existing setting.
                    _createData.SplitCrossedStuds = RuleParameters.UpdateBoolean("splitCrossedStudsRule", 
                        _createData.SplitCrossedStuds);

                    _createData.OffsetFromSelectedElement = RuleParameters.UpdateDoubleLength("offsetFromSelectedElementRule",
                        doc, _createData.OffsetFromSelectedElement);

                    // The number and delete rows exist only for the modify show reasons, so these
                    // two reads depend on how the form was opened.
                    _createData.Number = _ruleParameters.FindParameter("numberRule").GetValueInteger(_createData.Number);
                    _createData.DeleteGroup = _ruleParameters.FindParameter("deledeGroupRule").GetValueBoolean();
                }
            }
            catch
            {
            }

            try
            {
                // The stored string is the enum name set by CreateFrameSideRule, so it parses
                // directly back to a BraceAddPossiton.
                _noggingSettings.AddToSide =
                    (BraceAddPossiton)
                        Enum.Parse(typeof(BraceAddPossiton),
                            RuleParameters.FindParameter("ruleFrameSide").GetValueString());
            }
            catch
            {
            }

            try
            {
                _noggingSettings.UseShortNoggings =
                    RuleParameters.FindParameter("ruleUseShortNoggings").GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                // Reads back every array row built with the suffix "1" at creation time.
                _noggingSettings.Array1.UpdateFromRuleParameters(RuleParameters, doc, "1");
            }
            catch
            {
            }

            try
            {
                // Always set to true on update, whatever the form shows.
                _noggingSettings.InsertNoggings = true;
            }
            catch
            {
            }

            try
            {
                _noggingSettings.RotateBySlope = RuleParameters.FindParameter("rotateBySlope").GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                _noggingSettings.UseAlternatingOffset =
                    RuleParameters.FindParameter("ruleUseAlternating").GetValueBoolean();
            }
            catch
            {
            }

            // Shared NoggingInfoVM helpers copy the crossing, host-filter and diagonal-placement
            // rows into the nogging settings, using the same rules as the regular nogging form.
            NoggingInfoVM.UpdateRuleCrossDiagonalCripple(_noggingSettings, RuleParameters);
            NoggingInfoVM.UpdateRuleCrossVerticalCripple(_noggingSettings, RuleParameters);
            NoggingInfoVM.UpdateRuleCrossTopBottomSlopedStud(_noggingSettings, RuleParameters);
            NoggingInfoVM.UpdateRuleFrameHostStructuralFilterRule(RuleParameters, _noggingSettings);
            NoggingInfoVM.UpdateDiagonalNoggingPlacementTypRule(RuleParameters, _noggingSettings);

        }

        /// <summary>
        /// Hides the base member. Only RuleParameterExtended senders are handled, and each runs the
        /// base handling first and then the rules for this form. Senders of any other type are
        /// ignored, and nothing is forwarded for them. Every exception is caught, so a failed step
        /// stops the rest of the handling without telling the caller.
        /// </summary>
        public new void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                RuleParameterExtended rp = sender as RuleParameterExtended;
                if (rp != null)
                {
                    base.PropertyChanged(rp, _doc, RuleParameters, null);
                    // The offset caption follows the array direction: from top, from bottom, or a
                    // plain offset caption for any other value.
                    if (rp.Name == "ruleArrayType1")
                    {
                        try
                        {
                            var arrayType =
                                (ArrayFromTopBottom)
                                    Enum.Parse(typeof (ArrayFromTopBottom),
                                        RuleParameters.FindParameter("ruleArrayType1").GetValueString());
                            if (arrayType == ArrayFromTopBottom.FromTop)
                            {
                                RuleParameters.SetCaptionForParameter("ruleArrayOffset1",
                                    FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFaceOrSelectedElement"));
                            }
                            else if (arrayType == ArrayFromTopBottom.FromBottom)
                            {
                                RuleParameters.SetCaptionForParameter("ruleArrayOffset1",
                                    FramingLocalizationUtils.GetString("globalCaptionOffsetFromBottomFaceOrSelectedElement"));
                            }
                            else
                            {
                                RuleParameters.SetCaptionForParameter("ruleArrayOffset1",
                                    Localization.GetString("globalCaptonOffset"));
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if (rp.Name == "rotateBySlope")
                    {
                        // Adds or removes the horizontal choice for the offset calculation type
                        // depending on rotate-by-slope, and then refreshes the offset caption for
                        // the current array type.
                        NoggingInfoVM.RemoveAddHorizontallyOptionToOffsetCalculationType(RuleParameters, rp.GetValueBoolean());

                        try
                        {
                            var arrayType =
                                (ArrayFromTopBottom)
                                    Enum.Parse(typeof (ArrayFromTopBottom),
                                        _ruleParameters.FindParameter("ruleArrayType1").GetValueString());
                            if (arrayType == ArrayFromTopBottom.FromTop)
                            {
                                RuleParameters.SetCaptionForParameter("ruleArrayOffset1",
                                    FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFaceOrSelectedElement"));
                            }
                            else if (arrayType == ArrayFromTopBottom.FromBottom)
                            {
                                RuleParameters.SetCaptionForParameter("ruleArrayOffset1",
                                    FramingLocalizationUtils.GetString("globalCaptionOffsetFromBottomFaceOrSelectedElement"));
                            }
                            else
                            {
                                RuleParameters.SetCaptionForParameter("ruleArrayOffset1",
                                    Localization.GetString("globalCaptonOffset"));
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Both the rows flag and rotate-90 decide whether the number counts rows, so a
                    // change to either runs the same check. Nothing happens unless the number row
                    // exists, which depends on the show reason.
                    if (rp.Name == "ruleArrayInRows1" || rp.Name == "ruleRotate90")
                    {
                        var number = RuleParameters.FindParameter("numberRule");
                        if (number != null)
                        {
                            var arrayInRows = RuleParameters.FindParameter("ruleArrayInRows1");
                            if (rp.Name == "ruleArrayInRows1")
                            {
                                // Swaps rp to the rotate-90 row so the check below always receives
                                // rotate-90 as its first argument and the rows flag as its second.
                                rp = RuleParameters.FindParameter("ruleRotate90");
                            }
                            else
                            {
                                // When rotate-90 changes, the rows flag can only be edited if a
                                // row situation would be possible with rows turned on.
                                arrayInRows.ReadOnly = !AdditionalElementCreateData.IsRowSituation(rp.GetValueBoolean(), true);
                            }

                            // In a row situation the number counts rows, limited to 1 to 5, and
                            // spacing is locked. Otherwise it is an element count, limited to 1 to
                            // 100, and spacing can be edited.
                            if (AdditionalElementCreateData.IsRowSituation(rp.GetValueBoolean(), arrayInRows.GetValueBoolean()))
                            {
                                number.Caption = Localization.GetString("globalCaptionNumberOfRows");
                                number.ToolTipDescription = "maximum5;minimum1";
                                try
                                {
                                    RuleParameters.SetReadOnlyForParameter("ruleArraySpacing1", true);
                                }
                                catch
                                {

                                }
                            }
                            else
                            {
                                number.Caption = Localization.GetString("globalCaptionNumber");
                                number.ToolTipDescription = "maximum100;minimum1";
                                try
                                {
                                    RuleParameters.SetReadOnlyForParameter("ruleArraySpacing1", false);
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    else if (rp.Name == "ruleUseShortNoggings")
                    {
                        // Short noggings and split crossed studs exclude each other. Turning short
                        // noggings on clears the split option and locks it; turning them off only
                        // unlocks it and keeps its current value.
                        var splitCrossedStuds = RuleParameters.FindParameter("splitCrossedStudsRule");
                        if (splitCrossedStuds != null)
                        {
                            if (rp.GetValueBoolean())
                            {
                                splitCrossedStuds.ValueString = false.ToString();
                                splitCrossedStuds.ReadOnly = true;
                            }
                            else
                            {
                                if (splitCrossedStuds.ReadOnly)
                                {
                                    splitCrossedStuds.ReadOnly = false;
                                }
                            }
                        }
                    }
                    // Forwards the original sender and arguments after all local changes, so
                    // listeners see the updated captions and states.
                    if (this.PropertyChangedHandler != null)
                    {
                        PropertyChangedHandler(sender, e);
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Stored on the nogging settings, where it also serves as the prefix of the beam type rule
        /// name.
        /// </summary>
        public new string GroupName
        {
            get { return _noggingSettings.GroupName; }
            set { _noggingSettings.GroupName = value; }
        }


        [XmlIgnore]
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        /// <summary>
        /// Only deltaY_Rule is checked; every other parameter, and any exception, gives null, which
        /// means no message.
        /// </summary>
        public string Validate(RuleParameterExtended rp)
        {
            string resultMessage = null;
            try
            {
                // Default returned by the read when the text cannot be parsed as a length, so an
                // equal result means the text was not a number.
                const double notdouble = -9912399.0;
                if (rp.Name == "deltaY_Rule")
                {
                    double deltaY = rp.GetValueDoubleFromDoubleOfFractional(_doc, UnitType.UT_Length, notdouble);
                    if (deltaY.IsDoublesEqual(notdouble))
                    {
                        resultMessage = Localization.GetString("messageEnterNumericValue");
                    }
                    if (deltaY < 0)
                    {
                        resultMessage = Localization.GetString("messageEnterPossitiveNumericValue");
                    }
                }
            }
            catch { }
            return resultMessage;
        }

        public new event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Always returns "Nogging"; the setter does nothing, so assigned values are dropped.
        /// </summary>
        [XmlIgnore]
        public new string TAG
        {
            get
            {
                return "Nogging";
            }
            set
            {
            }
        }

        public new string DisplayName { get; set; }
        [XmlIgnore]
        public new StudType StudsType
        {
            get { return _studsType; }
            set { _studsType = value; }
        }
    }
}
