/*
 * Holds the bottom-plate framing settings and presents them as a collection of rule parameters
 * that can be edited, then reads the edits back into typed properties. PropertyChangedMy reacts to
 * edits of the plate-count and row-count parameters by locking dependent parameters at zero and
 * capping their values, then forwards the event. CreateFrameEndOffsetRuleParameters builds a
 * nested group of end-offset parameters. UpdateFromRuleParameters copies values from
 * _ruleParameters and from that group into the properties and AdditionalOffset. Parameters are
 * found by names prefixed with GroupName, so building and reading them must use the same
 * GroupName.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using System.Windows.Controls;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
  public class BottomPlateFrameInfoSingle : StudGroupFrameInfoBase
    {
        private Document _doc;

        /// <summary>
        /// Backing store for the end offsets. UpdateFrameEndOffsetRuleParameters writes into this
        /// instance in place rather than replacing it.
        /// </summary>
        private SideOffsetBase _additionalOffset = new SideOffsetBase();
        public bool CutBottomPlate { get; set; } = true;
        public int Bottom_Plate_N { get; set; }=1;
        public int RowCount { get; set; }=1;

        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        /// <summary>
        /// Receives every event that PropertyChangedMy handles, including those whose sender is not
        /// a rule parameter. XmlIgnore keeps it out of serialization.
        /// </summary>
        [XmlIgnore] public System.ComponentModel.PropertyChangedEventHandler PropertyChangedHandler;
        

        #region Properties
        /// <summary>
        /// Nested collection that the hidden group parameter exposes through ValueObject. Because
        /// the group holds this same collection, the offset parameters added after the group is
        /// inserted still appear under it.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _frameEndOffsetParameters=new ObservableCollectionEx<RuleParameterExtended>();

        public BottomPlateFrameInfoSingle()
        {
            GroupName = "Bottom Plate";
            StudsType = ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.BottomStud;
        }

        public bool DoNotRotateBySlope { get; set; }
        public BridgingCutType CutType { get; set; }
        public int CountOfUncutPlatesThroughOpening { get; set; }
        public int BuildInPlaceRowCount 
        { 
            get; 
            set; 
        }

        #endregion

        #region Methods

        public static BottomPlateFrameInfo GetConfig()
        {
            return new BottomPlateFrameInfo();
        }

        #region Properties

        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }

        public SideOffsetBase AdditionalOffset
        {
            get { return _additionalOffset; }
            set { _additionalOffset = value; }
        }
        #endregion Properties

        #region Rule Parameter

        /// <summary>
        /// Each dependent-parameter block sits in its own try with an empty catch, so an exception
        /// in one block does not stop the other block, the base handling or the forwarding.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended rp)
            {
                try
                {
                    if (rp.Name == $"{GroupName}Bottom_Plate_N_Rule")
                    {
                        // When N is 0, ruleCutBottom becomes read-only. The uncut-plate count is
                        // then capped at N, so N = 0 forces that count to 0.
                        int bottomPlateN = GetBottomPlateN();
                        _ruleParameters.SetReadOnlyForParameter($"{GroupName}ruleCutBottom", bottomPlateN == 0);
                        SynchronizeWithRowCount(GetCountOfUnsplitPlatesRp(), bottomPlateN);
                    }
                }
                catch { }

                try
                {
                    if (rp.Name == $"{GroupName}bottomPlateRowCountRule")
                    {
                        // Falls back to 1 when the value cannot be read as an integer, which
                        // leaves the dependent parameter editable.
                        int rowCount = rp.GetValueInteger(1);
                        _ruleParameters.SetReadOnlyForParameter(
                            $"{GroupName}BuildInPlaceRowNumber", rowCount == 0);

                        // Caps the build-in-place row number at the new row count. For example,
                        // rowCount 2 with a row number of 3 rewrites the row number as "2".
                        SynchronizeWithRowCount(_ruleParameters.FindParameter(
                            $"{GroupName}BuildInPlaceRowNumber"), rowCount);
                    }
                }
                catch { }

                // The base handling runs only for rule-parameter senders, after both dependent
                // updates.
                PropertyChangedMy(rp, _doc, RuleParameters);
            }

            PropertyChangedHandler?.Invoke(sender, e);
        }

        /// <summary>
        /// A null rp is ignored. Otherwise the value is lowered to count only when it exceeds
        /// count, and the tooltip range is always rewritten. For example, count 3 with a value of 5
        /// sets "3" and the tooltip "maximum3;minimum0"; a value of 2 is kept.
        /// </summary>
        private void SynchronizeWithRowCount(RuleParameterExtended rp, int count)
        {
            if (rp != null)
            {
                // Uses CountOfUncutPlatesThroughOpening as the fallback whenever the value cannot
                // be read as an integer, for whichever parameter is passed.
                if (rp.GetValueInteger(CountOfUncutPlatesThroughOpening) > count) 
                    rp.ValueString = count.ToString();
                rp.ToolTipDescription = $"maximum{count};minimum0";
            }
        }

        protected void AddEmptyRule()
        {
            var emptyRule = GetEmptyRule(GroupName);
            _ruleParameters.Add(emptyRule);
        }

        /// <summary>
        /// Builds a Label-typed parameter with an empty caption and a two-space value. Its name is
        /// prefixed with groupName, like the other rule names.
        /// </summary>
        public static RuleParameterExtended GetEmptyRule(string groupName)
        {
            var rp = new RuleParameterExtended();
            rp.Name = $"{groupName}ruleEmpty";
            rp.Caption = "";
            rp.SetDataType(typeof(Label));
            rp.ValueString = "  ";
            return rp;
        }

        /// <summary>
        /// Each call appends a new group parameter to RuleParameters and four more entries to the
        /// same nested collection. Nothing here checks for parameters that already exist. Any
        /// exception ends the build silently, leaving the parameters added so far in place.
        /// </summary>
        public void CreateFrameEndOffsetRuleParameters(
            bool recalculateByConnectionAngleIsVisible = false)
        {
            try
            {
                // The group's name carries no GroupName prefix, unlike the nested parameters.
                RuleParameterExtended parameters = new RuleParameterExtended
                {
                    IsVisible = false,
                    ToolTipDescription = "Black",
                    Name = $"frameEndOffsetParametersGroup",
                    Caption = Ac.Mui.Localization.GetString(
                        "globalCaptionFrameExtensionParametersTopBottom"),
                    ValueObject = _frameEndOffsetParameters
                };

                RuleParameters.Add(parameters);

                // The first offset is the only nested parameter whose visibility this method does
                // not set. The other three are visible only when the caller asks for them or
                // GLOBAL_SETTINGS.OPEN_ALL_TREE is set.
                var rpFrameHostEndOffset = new RuleParameterExtended(this._doc,
                    name: $"{GroupName}rpFrameHostEndOffset",
                    caption:
                    Ac.Mui.Localization.GetString(
                        "globalCaptonOffset"),
                    unitType: UnitType.UT_Length,
                    value: AdditionalOffset.OffsetFirst,
                    "",
                    true,
                    false,
                    group: this.GroupName);
                rpFrameHostEndOffset.ValidationCallback = Validator.ValidateDouble;
                _frameEndOffsetParameters.Add(rpFrameHostEndOffset);

                // A boolean toggle initialised from AdditionalOffset.
                // UpdateFrameEndOffsetRuleParameters reads it back under the same
                // GroupName-prefixed name.
                RuleParameterExtended rpRecalculateFrameHostEndOffsetByConnectionAngle =
                    new RuleParameterExtended()
                    {
                        IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS
                                        .OPEN_ALL_TREE,
                        Group = this.GroupName,
                        Name = GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle",
                        Caption = Ac.Mui.Localization.GetString(
                            "globalCaptionRecalculateFrameHostEndOffsetByConnectionSlope"),
                        ValueString = Convert.ToString(AdditionalOffset.RecalculateOffsetByConnectionAngle)
                    };
                rpRecalculateFrameHostEndOffsetByConnectionAngle.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(rpRecalculateFrameHostEndOffsetByConnectionAngle);


                RuleParameterExtended rpFrameHostEndOffsetSecond = new RuleParameterExtended(
                    this._doc,
                    name: $"{GroupName}rpFrameHostEndOffsetSecond",
                    caption:
                    Ac.Mui.Localization.GetString(
                        "globalCaptonOffset"),
                    unitType: UnitType.UT_Length,
                    value: AdditionalOffset.OffsetSecond,
                    "",
                    true,
                    false,
                    group: this.GroupName);

                rpFrameHostEndOffsetSecond.IsVisible = recalculateByConnectionAngleIsVisible ||
                                                      GLOBAL_SETTINGS.OPEN_ALL_TREE;
                rpFrameHostEndOffsetSecond.ValidationCallback = Validator.ValidateDouble;
                _frameEndOffsetParameters.Add(rpFrameHostEndOffsetSecond);
                
                
                RuleParameterExtended rpRecalculateFrameHostEndOffsetByBisectingAngle =
                    new RuleParameterExtended()
                    {
                        IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS
                                        .OPEN_ALL_TREE,
                        Group = this.GroupName,
                        Name = GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle",
                        Caption = Ac.Mui.Localization.GetString(
                            "globalCaptionRecalculateFrameHostEndOffsetByBisectionSlope"),
                        ValueString = Convert.ToString(AdditionalOffset.RecalculateOffsetByBisectionAngle)
                    };
                rpRecalculateFrameHostEndOffsetByBisectingAngle.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(rpRecalculateFrameHostEndOffsetByBisectingAngle);
            }
            catch { }
        }

        

        #endregion Rule Parameter



        /// <summary>
        /// The base update runs first, then the values specific to this class are read.
        /// Bottom_Plate_N is read before the uncut-plate count.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            UpdateFromRuleParametersBASE(_ruleParameters, doc, false);

            try
            {
                // If the parameter is missing or unreadable, the exception is swallowed and
                // Bottom_Plate_N keeps its previous value.
                Bottom_Plate_N = GetBottomPlateN();
            }
            catch
            {
            }
            try
            {
                CountOfUncutPlatesThroughOpening = 
                    GetCountOfUnsplitPlatesRp().GetValueInteger(CountOfUncutPlatesThroughOpening);
            }
            catch
            {
            }
            BuildInPlaceRowCount = _ruleParameters.UpdateInt($"{GroupName}BuildInPlaceRowNumber", BuildInPlaceRowCount);
            RowCount = _ruleParameters.UpdateInt($"{GroupName}bottomPlateRowCountRule", RowCount);
            CutBottomPlate = _ruleParameters.UpdateBoolean($"{GroupName}ruleCutBottom", CutBottomPlate);
            // The stored value is the inverse of the checkbox, so a ticked
            // "ruleDoNotRotateBySlope" box stores false; the fallback is the value as shown.
            DoNotRotateBySlope = !_ruleParameters.UpdateBoolean($"{GroupName}ruleDoNotRotateBySlope", !DoNotRotateBySlope);
            Rotate90 = _ruleParameters.UpdateBoolean($"{GroupName}ruleRotate90", Rotate90);
            ExtendEnds = _ruleParameters.UpdateBoolean($"{GroupName}rpExtendEnds", ExtendEnds);
            // Unlike the other names, the cut-type name has no GroupName prefix.
            CutType = _ruleParameters.UpdateEnum("ruleCutType", CutType);

            // Reads the nested end-offset group last, after the flat parameters.
            UpdateFrameEndOffsetRuleParameters();
        }

        private RuleParameterExtended GetCountOfUnsplitPlatesRp()
        {
            return _ruleParameters.FindParameter($"{GroupName}CountOfUncutPlatesThroughOpeningRule");
        }

        private int GetBottomPlateN()
        {
            return _ruleParameters.FindParameter($"{GroupName}Bottom_Plate_N_Rule").
                GetValueInteger(Bottom_Plate_N);
        }

        /// <summary>
        /// Each value is looked up with First in its own try. A missing name throws, the exception
        /// is caught, and that value is left as it was while the remaining values are still read.
        /// </summary>
        public void UpdateFrameEndOffsetRuleParameters()

        {
            try
            {
                // Length values are converted through _doc as UT_Length. The current offset is
                // passed in for use when the text cannot be converted.
                _additionalOffset.OffsetFirst = _frameEndOffsetParameters.First(x =>
                    x.Name == GroupName+"rpFrameHostEndOffset").GetValueDoubleFromDoubleOfFractional(
                    this._doc, UnitType.UT_Length, _additionalOffset.OffsetFirst);
            }
            catch { }

            try
            {
                _additionalOffset.OffsetSecond = _frameEndOffsetParameters.First(x =>
                    x.Name == GroupName+"rpFrameHostEndOffsetSecond").GetValueDoubleFromDoubleOfFractional(
                    this._doc, UnitType.UT_Length, _additionalOffset.OffsetSecond);
            }
            catch { }
            

            try
            {
                _additionalOffset.RecalculateOffsetByConnectionAngle = _frameEndOffsetParameters.First(x =>
                    x.Name == GroupName+"ruleRecalculateFrameHostEndOffsetByConnectionAngle").GetValueBoolean();
            }
            catch { }
            
            try
            {
                _additionalOffset.RecalculateOffsetByBisectionAngle = _frameEndOffsetParameters.First(x =>
                    x.Name == GroupName+"ruleRecalculateFrameHostEndOffsetByBisectingAngle").GetValueBoolean();
            }
            catch { }
        }
        #endregion Methods

        /// <summary>
        /// Rewrites a false CutBottomPlate as true and expresses the uncut plates through the count
        /// instead. For example, false with N = 2 and a count of 0 becomes true with a count of 1.
        /// With N = 0 the count stays 0. A count that is already nonzero is kept, and only the flag
        /// changes.
        /// </summary>
        public void MigrateCutBottomPlateSettings()
        {
            if (CutBottomPlate == false)
            {
                CutBottomPlate = true;
                if (CountOfUncutPlatesThroughOpening == 0)
                {
                    if (Bottom_Plate_N > 0)
                        CountOfUncutPlatesThroughOpening = 1;
                    else CountOfUncutPlatesThroughOpening = 0;
                }
            }
        }
    }
    /// <summary>
    /// A bottom-plate configuration that starts with zero plates and zero uncut plates.
    /// CutBottomPlate keeps the base default of true.
    /// </summary>
    public class DefaultBottomPlatePad : BottomPlateFrameInfoSingle
    {
        public DefaultBottomPlatePad()
        {
            this.Bottom_Plate_N = 0;
            CountOfUncutPlatesThroughOpening = 0;
        }
    }
}
