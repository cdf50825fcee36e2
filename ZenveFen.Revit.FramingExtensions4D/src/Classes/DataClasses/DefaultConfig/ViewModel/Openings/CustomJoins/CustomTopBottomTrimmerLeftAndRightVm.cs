/*
 * Builds and syncs the left and right trimmer view models for the top or bottom trimmers of an
 * opening, over the Left and Right entries of one CustomTopBottomTrimmerType. CreateRuleParameters
 * creates both children, then puts a symmetry boolean "rpAreSymetrical" at the head of the left
 * list. Changing that flag hides the right view model and renames the left one.
 * UpdateCustomJoinParameters writes both children back, then stores the flag. When the flag is
 * set, it replaces Right with a clone of Left.
 */
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using System.ComponentModel;
using ObservableCollectionExOfRuleParameterExtendedExtensions = ZenveFen.Revit.FramingExtensions4D.Forms.RP.ObservableCollectionExOfRuleParameterExtendedExtensions;
using RuleParameterExtended = ZenveFen.Revit.FramingExtensions4D.Forms.RP.RuleParameterExtended;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins {
public class CustomTopBottomTrimmerLeftAndRightVm {
private bool _isTop;
private CustomTopBottomTrimmerType _customTopBottomTrimmerType;

public CustomTopBottomTrimmerVmBase LeftVm { get; set; }

public CustomTopBottomTrimmerVmBase RightVm { get; set; }

StudType _studTypeForCustomConnectionUI = StudType.TopTrimmerStud;

private IEventAggregator _eventAggregator;

public CustomTopBottomTrimmerLeftAndRightVm(
DefaultOpeningFrameInfoBase openingConfig,
CustomTopBottomTrimmerType customTopBottomTrimmerType,
bool isTop,
IEventAggregator eventAggregator) {
_eventAggregator = eventAggregator;
_isTop = isTop;
_customTopBottomTrimmerType = customTopBottomTrimmerType;
}

public void Sync(bool trimmersAreSymmetrical) {
SetVisibilityAndNames(trimmersAreSymmetrical);
}

/// <summary>
/// Example: if _isTop is false and the flag is false, the captions become the bottom-trimmer
/// caption plus " Left" and plus " Right", and the right view model stays visible. If the flag is
/// true, only the left view model shows, as "... Left &amp; Right".
/// </summary>
private void SetVisibilityAndNames(bool trimmersAreSymmetrical) {
if(RightVm != null)
RightVm.IsVisible = !trimmersAreSymmetrical;

var caption = FramingLocalizationUtils.GetString("globalCaptionTopTrimmer");
if(!_isTop)
caption = FramingLocalizationUtils.GetString("globalCaptionBottomTrimmer");

if(trimmersAreSymmetrical) {
if(LeftVm != null)
LeftVm.DisplayName = caption + " Left & Right";
}
else {
if(LeftVm != null)
LeftVm.DisplayName = caption + " Left";
if(RightVm != null)
RightVm.DisplayName = caption + " Right";
}
}

private void TrimmersAreSymmetricalChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs) {
// A sender that is not a RuleParameterExtended is ignored.
var boolValue = (sender as RuleParameterExtended)?.GetValueBoolean();
if(boolValue != null)
Sync(boolValue.Value);
}

public void CreateRuleParameters(
Document doc,
BeamTypesCahce beamCache,
ConfigurationType ct,
StructuralMaterialType mt,
bool isInstanceConfiguration,
TypesFilter typesFilter,
bool extendEndsEnabled) {
// Both children use the same stud type and options. They differ only in the Left or Right entry
// and in the boolean passed before the event aggregator, which is false for left and true for
// right.
LeftVm =
new CustomTopBottomTrimmerVmBase(
_customTopBottomTrimmerType.Left,
extendEndsEnabled,
_studTypeForCustomConnectionUI,
isInstanceConfiguration,
typesFilter,
doc,
false,
_eventAggregator);
LeftVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);

RightVm =
new CustomTopBottomTrimmerVmBase(
_customTopBottomTrimmerType.Right,
extendEndsEnabled,
_studTypeForCustomConnectionUI,
isInstanceConfiguration,
typesFilter,
doc,
true,
_eventAggregator);
RightVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);

var rpTrimmersAreSymetrical =
RuleParameterExtended.CreateBooleanParameter(
"rpAreSymetrical",
FramingLocalizationUtils.GetString("globalCaptionTrimmersAreSymetrical"),
_customTopBottomTrimmerType.IsSymetrical,
true);
// MakeWeakSpecial wraps the handler and gets a lambda that unsubscribes the wrapped handler from
// this parameter.
rpTrimmersAreSymetrical.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(new PropertyChangedEventHandler(TrimmersAreSymmetricalChanged), e => rpTrimmersAreSymetrical.PropertyChanged -= e);

// The flag is the first entry of the left list, and UpdateCustomJoinParameters later looks it up
// there by name.
LeftVm.RuleParameters.Insert(0, rpTrimmersAreSymetrical);

// Applies the stored symmetry once, since the handler fires only on later edits.
SetVisibilityAndNames(_customTopBottomTrimmerType.IsSymetrical);
}

public void UpdateCustomJoinParameters() {
LeftVm.UpdateCustomJoinParameters();
RightVm.UpdateCustomJoinParameters();

// The result of FindParameter is used without a null check, so the flag must be in the left list,
// which CreateRuleParameters ensures.
_customTopBottomTrimmerType.IsSymetrical = LeftVm.RuleParameters.FindParameter("rpAreSymetrical").GetValueBoolean();
// Cloning after both children have written back means a symmetric pair always stores the freshly
// edited left join on both sides.
if(_customTopBottomTrimmerType.IsSymetrical)
_customTopBottomTrimmerType.Right = _customTopBottomTrimmerType.Left.CloneXML();
}
}
}
