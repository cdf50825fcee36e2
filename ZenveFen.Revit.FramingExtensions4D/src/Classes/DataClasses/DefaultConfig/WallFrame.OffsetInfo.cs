/*
 * Holds a wall frame's offset values and exposes them as editable rule parameters for a settings
 * form. CreateRuleParameters turns each OffsetInfo value into a RuleParameterExtended and keeps
 * the ten individual parameters in a second collection. It then replaces the public list with one
 * parameter wrapping a WallFrameOffsetInfoVm that references those same parameters.
 * UpdateFromRuleParameters reads that second collection back into Offsets, so CreateRuleParameters
 * must have run first. ToolSettingsPropertyChanged shows or hides the sloped offsets when the
 * setting that enables them changes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig {
    public class WallFrameOffsetInfo : IRuleParameterExtendedProvider, INotifyPropertyChanged {
        /// <summary>
        /// Only UpdateFromRuleParameters writes edited values back here; the rule parameters work
        /// on their own copies of the numbers.
        /// </summary>
        OffsetInfo _offsets = new OffsetInfo();
        bool _isVisible = true;
        StudType _studsType = StudType.INVALID;
        /// <summary>
        /// After CreateRuleParameters completes, this holds a single wrapper parameter around the
        /// view model, not the individual offsets.
        /// </summary>
        ObservableCollection<RuleParameterExtended> _ruleParameters;
        /// <summary>
        /// The ten individual parameters, found by Name in UpdateFromRuleParameters and
        /// ToolSettingsPropertyChanged. It stays null until CreateRuleParameters has run to its
        /// end.
        /// </summary>
        ObservableCollection<RuleParameterExtended> _ruleParametersB;

        public OffsetInfo Offsets { get {
            return _offsets;
        } set {
            _offsets = value;
        } }

        /// <summary>
        /// Returns a new instance with default OffsetInfo, IsVisible true and StudsType INVALID;
        /// nothing is read from settings or the document.
        /// </summary>
        public static WallFrameOffsetInfo GetConfig() {
            return new WallFrameOffsetInfo();
        }

        #region IRuleParameterExtendedProvider

        [XmlIgnore]
        public string GroupName {
            // Localized caption with "Offsets" as fallback; the empty setter discards assigned
            // values.
            get {
                return Ac.Mui.Localization.GetString("globalCaptionOffsets", "Offsets");
            }
            set {}
        }

        [XmlIgnore]
        public bool IsVisible {
            get {
                return _isVisible;
            }
            set {
                _isVisible = value;
            }
        }

        [XmlIgnore]
        public ObservableCollection<RuleParameterExtended> RuleParameters { get { return _ruleParameters; } set { _ruleParameters = value; } }

        /// <summary>
        /// The whole body sits in a try with an empty catch. A throw part-way leaves
        /// _ruleParameters holding whatever was added so far and _ruleParametersB at its previous
        /// value.
        /// </summary>
        public void CreateRuleParameters(ToolSettings toolSettings, Document doc, string lengthFormat, string groupIdent) {
            try {
                _ruleParameters = new ObservableCollection<RuleParameterExtended>();

                // Left, right, top and top sloped offsets are shown negated, while bottom and
                // bottom sloped are shown as stored. For example, a stored TopOffset of 0.25 is
                // displayed as -0.25.
                var rpL = new RuleParameterExtended(doc, "LeftOffset", groupIdent + Ac.Mui.Localization.GetString("globalCaptionWallEndOffsetL"), UnitType.UT_Length, -Offsets.LeftOffset, lengthFormat);
                var rpR = new RuleParameterExtended(doc, "RightOffset", groupIdent + Ac.Mui.Localization.GetString("globalCaptionWallEndOffsetR"), UnitType.UT_Length, -Offsets.RightOffset, lengthFormat);
                rpL.ReadOnly = true;
                rpR.ReadOnly = true;

                _ruleParameters.Add(rpL);
                _ruleParameters.Add(rpR);

                // The "apply horizontally" flags start hidden when the frame host type is wall
                // studs. Their bool travels as ValueString via ToString(), e.g. "True".
                var rpBOis = new RuleParameterExtended() {
                    IsVisible = GLOBAL_STATE.FRAME_HOST_TYPE != GLOBAL_STATE.FRAME_HOST_TYPE_WALL_STUDS,
                    Group = GroupName,
                    Name = "ruleDoBottomOffsetIsHorizontal",
                    Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionApplyHorizontaly"),
                    ValueString = Offsets.BottomOffsetIsNotOnFramePlane.ToString()
                };
                rpBOis.SetDataType(typeof(bool));
                _ruleParameters.Add(rpBOis);

                var rpBO = new RuleParameterExtended(doc, "BottomOffset", groupIdent + Ac.Mui.Localization.GetString("globalCaptionBottomOffset"), UnitType.UT_Length, Offsets.BottomOffset, lengthFormat);
                _ruleParameters.Add(rpBO);

                // Created here but only added near the end, so it sits just before the top sloped
                // offset in the list.
                var rpTSO_IS = new RuleParameterExtended() {
                    IsVisible = GLOBAL_STATE.FRAME_HOST_TYPE != GLOBAL_STATE.FRAME_HOST_TYPE_WALL_STUDS,
                    Group = GroupName,
                    Name = "ruleTopSlopedOffsetIsHorizontal",
                    Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionApplyHorizontaly"),
                    ValueString = Offsets.TopSlopedOffsetIsNotOnFramePlane.ToString()
                };
                rpTSO_IS.SetDataType(typeof(bool));

                var rpTSO = new RuleParameterExtended(doc, "TopSlopedOffset", groupIdent + Ac.Mui.Localization.GetString("globalCaptionTopSlopedOffset"), UnitType.UT_Length, -Offsets.TopSlopedOffset, lengthFormat);

                var rpBSO_IS = new RuleParameterExtended() {
                    IsVisible = GLOBAL_STATE.FRAME_HOST_TYPE != GLOBAL_STATE.FRAME_HOST_TYPE_WALL_STUDS,
                    Group = GroupName,
                    Name = "ruleBottomSlopedOffsetIsHorizontal",
                    Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionApplyHorizontaly"),
                    ValueString = Offsets.BottomSlopedOffsetIsNotOnFramePlane.ToString()
                };
                rpBSO_IS.SetDataType(typeof(bool));
                _ruleParameters.Add(rpBSO_IS);

                var rpBSO = new RuleParameterExtended(doc, "BottomSlopedOffset", groupIdent + Ac.Mui.Localization.GetString("globalCaptionBottomSlopedOffset"), UnitType.UT_Length, Offsets.BottomSlopedOffset, lengthFormat);

                // Both sloped offsets follow the single EnableTopSlopedOffset setting. Their flags
                // are then shown only if the matching offset is shown and the host is not wall
                // studs, overriding the IsVisible set in their initializers.
                rpTSO.IsVisible = toolSettings.EnableTopSlopedOffset;
                rpBSO.IsVisible = toolSettings.EnableTopSlopedOffset;
                rpTSO_IS.IsVisible = rpTSO.IsVisible && GLOBAL_STATE.FRAME_HOST_TYPE != GLOBAL_STATE.FRAME_HOST_TYPE_WALL_STUDS;
                rpBSO_IS.IsVisible = rpBSO.IsVisible && GLOBAL_STATE.FRAME_HOST_TYPE != GLOBAL_STATE.FRAME_HOST_TYPE_WALL_STUDS;

                _ruleParameters.Add(rpBSO);

                var rpTOis = new RuleParameterExtended() {
                    IsVisible = GLOBAL_STATE.FRAME_HOST_TYPE != GLOBAL_STATE.FRAME_HOST_TYPE_WALL_STUDS,
                    Group = GroupName,
                    Name = "ruleTopOffsetIsHorizontal",
                    Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionApplyHorizontaly"),
                    ValueString = Offsets.TopOffsetIsNotOnFramePlane.ToString()
                };
                rpTOis.SetDataType(typeof(bool));
                _ruleParameters.Add(rpTOis);

                var rpTO = new RuleParameterExtended(doc, "TopOffset", groupIdent + Ac.Mui.Localization.GetString("globalCaptionFramingTopOffset"), UnitType.UT_Length, -Offsets.TopOffset, lengthFormat);
                _ruleParameters.Add(rpTO);
                // Final order: left, right, bottom flag, bottom, bottom sloped flag, bottom
                // sloped, top flag, top, top sloped flag, top sloped.
                _ruleParameters.Add(rpTSO_IS);
                _ruleParameters.Add(rpTSO);

                // Applied to all ten parameters, the bool flags included.
                _ruleParameters.ToList().ForEach((x) => x.ValidationCallback = Validator.ValidateDouble);
                // The view model gets references to the same parameter objects, so edits made
                // through it land in the objects later read from _ruleParametersB.
                var wfVm = new WallFrameOffsetInfoVm();
                wfVm.RpLeftOffset = rpL;
                wfVm.RpRightOffset = rpR;
                wfVm.RpBottomOffset = rpBO;
                wfVm.RpBottomSlopedOffset = rpBSO;
                wfVm.RpBottomOffsetIsHorizontal = rpBOis;
                wfVm.RpBottomSlopedOffsetIsHorizontal = rpBSO_IS;
                wfVm.RpTopOffset = rpTO;
                wfVm.RpTopSlopedOffset = rpTSO;
                wfVm.RpTopOffsetIsHorizontal = rpTOis;
                wfVm.RpTopSlopedOffsetIsHorizontal = rpTSO_IS;

                // Copied before Clear. The new collection holds the same parameter objects, so
                // clearing _ruleParameters does not empty it.
                _ruleParametersB = new ObservableCollection<RuleParameterExtended>(RuleParameters);
                _ruleParameters.Clear();
                // The public list ends with just this parameter, whose DataType marks its
                // ValueObject as the view model.
                var ruleParametersE = new RuleParameterExtended();
                ruleParametersE.DataType = typeof(WallFrameOffsetInfoVm);
                ruleParametersE.ValueObject = wfVm;
                _ruleParameters.Add(ruleParametersE);
            }
            catch {
            }
        }

        /// <summary>
        /// Lengths are looked up by Name, so the order they were added in does not matter. A
        /// missing length parameter throws out of this method. Each lookup passes the offset as
        /// shown (negated where it is shown negated) as its last argument.
        /// </summary>
        public virtual void UpdateFromRuleParameters(Document doc) {
            // The result is negated again to undo the display sign. For example, a displayed -0.5
            // is stored as LeftOffset 0.5.
            Offsets.LeftOffset = -_ruleParametersB.ToList().Find(x => x.Name == "LeftOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, -Offsets.LeftOffset);
            Offsets.RightOffset = -_ruleParametersB.ToList().Find(x => x.Name == "RightOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, -Offsets.RightOffset);
            Offsets.BottomOffset = _ruleParametersB.ToList().Find(x => x.Name == "BottomOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, Offsets.BottomOffset);
            Offsets.TopOffset = -_ruleParametersB.ToList().Find(x => x.Name == "TopOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, -Offsets.TopOffset);
            Offsets.TopSlopedOffset = -_ruleParametersB.ToList().Find(x => x.Name == "TopSlopedOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, -Offsets.TopSlopedOffset);
            Offsets.BottomSlopedOffset = _ruleParametersB.ToList().Find(x => x.Name == "BottomSlopedOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, Offsets.BottomSlopedOffset);
            // Flags are read in order. If one is missing, First throws, the catch swallows it, and
            // that flag and all after it keep their earlier values.
            try {
                Offsets.BottomOffsetIsNotOnFramePlane = _ruleParametersB.First(x => x.Name == "ruleDoBottomOffsetIsHorizontal").GetValueBoolean();
                Offsets.TopSlopedOffsetIsNotOnFramePlane = _ruleParametersB.First(x => x.Name == "ruleTopSlopedOffsetIsHorizontal").GetValueBoolean();
                Offsets.BottomSlopedOffsetIsNotOnFramePlane = _ruleParametersB.First(x => x.Name == "ruleBottomSlopedOffsetIsHorizontal").GetValueBoolean();
                Offsets.TopOffsetIsNotOnFramePlane = _ruleParametersB.First(x => x.Name == "ruleTopOffsetIsHorizontal").GetValueBoolean();
            }
            catch {
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Acts only when sender is a RuleParameterExtended named "enableTopSlopedOffset", then
        /// sets both sloped offsets' visibility in _ruleParametersB, which the view model shares.
        /// Before CreateRuleParameters, _ruleParametersB is null and the resulting exception is
        /// swallowed.
        /// </summary>
        public void ToolSettingsPropertyChanged(object sender, PropertyChangedEventArgs e){
            try {
                if(!(sender is RuleParameterExtended p)) return;
                if(p.Name != "enableTopSlopedOffset") return;
                _ruleParametersB.FirstOrDefault(x => x.Name == "TopSlopedOffset").IsVisible = p.GetValueBoolean();
                _ruleParametersB.FirstOrDefault(x => x.Name == "BottomSlopedOffset").IsVisible = p.GetValueBoolean();
            }
            catch {
            }
        }
        /// <summary>
        /// Mirrors GroupName and ignores assignments.
        /// </summary>
        [XmlIgnore]
        public string TAG { get { return GroupName; } set { } }

        public string DisplayName { get; set; }

        /// <summary>
        /// Stored as given with no checks; defaults to INVALID.
        /// </summary>
        public StudType StudsType { get {
            return _studsType;
        } set {
            _studsType = value;
        } }

        #endregion
    }
}
