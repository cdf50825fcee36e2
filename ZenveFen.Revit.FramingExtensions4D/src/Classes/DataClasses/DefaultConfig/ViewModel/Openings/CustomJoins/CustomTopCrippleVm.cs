/*
 * Holds the view model for top cripple stud settings, working either on a standard cripple block
 * or on joined-opening cripple settings. CreateRuleParameters fills the inherited RuleParameters
 * list from the settings, and UpdateRuleParameters reads the edited values back by parameter name.
 * Whether _joinedCrippleSettings is null decides which parameters exist. PropertyChangedCoOpInfo
 * and TopCripplePropertyChanges set which parameters are read-only, based on the current values of
 * the controlling ones.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using System;
using System.ComponentModel;
using System.Linq;
using RuleParameterExtended = ZenveFen.Revit.FramingExtensions4D.Forms.RP.RuleParameterExtended;
using ObservableCollectionExOfRuleParameterExtendedExtensions = ZenveFen.Revit.FramingExtensions4D.Forms.RP.ObservableCollectionExOfRuleParameterExtendedExtensions;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins {
public class CustomTopCrippleVm : CustomJoinVmBase {
readonly TopCrippleSettings _settings;
private readonly JoinedCrippleSettings _joinedCrippleSettings;

/// <summary>
/// Standard mode edits the block's CustomConnection with the TopCrippleRidgeStud stud type and
/// leaves _joinedCrippleSettings null.
/// </summary>
public CustomTopCrippleVm(
TopCrippleBlock crippleBlock,
bool extendEndsEnabled,
bool isInstanceConfiguration,
TypesFilter typesFilter,
Document doc,
IEventAggregator eventAggregator)
: base(
crippleBlock.CustomConnection,
extendEndsEnabled,
StudType.TopCrippleRidgeStud,
isInstanceConfiguration,
typesFilter,
doc,
false,
eventAggregator,
FrameOpeningType.StandardOpening,
WallJoinType.T) {
_settings = crippleBlock.Settings;
GroupName = "Top Cripple";
DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopCripple");
}

/// <summary>
/// Joined mode passes no custom connection and fixes extendEnds to false and instance configuration
/// to true. The same object is stored as both _settings and _joinedCrippleSettings, and that
/// non-null field is what later marks this mode.
/// </summary>
public CustomTopCrippleVm(
JoinedCrippleSettings crippleSettings,
TypesFilter typesFilter,
Document doc,
IEventAggregator eventAggregator)
: base(
null,
false,
StudType.TopCrippleStud,
true,
typesFilter,
doc,
false,
eventAggregator,
FrameOpeningType.StandardOpening, WallJoinType.T) {
_settings = crippleSettings;
_joinedCrippleSettings = crippleSettings;
GroupName = "Top Cripple";
DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopCripple");
}

public void CreateRuleParameters(
BeamTypesCahce beamCache,
ConfigurationType ct,
StructuralMaterialType mt) {
var indent = "    ";
// Registers the dependency handler with the collection before any parameter is added.
RuleParameters.SetPropertyChanged(PropertyChangedCoOpInfo);

// Only joined mode gets the virtual-header switch, which PropertyChangedCoOpInfo uses to lock or
// unlock every other parameter.
if(_joinedCrippleSettings != null)
RuleParameters.Add(
RuleParameterExtended.CreateBooleanParameter(
"ruleTopCripplesPlacingByVirtualHeader",
indent + Localization.GetString("globalCaptionTopCripplesPlacingByVirtualHeader"),
_joinedCrippleSettings.TopCripplesPlacingByVirtualHeader,
true));

var ruleTopCrippleDistributeBySpacing =
RuleParameterExtended.CreateBooleanParameter(
"TopCrippleDistributeBySpacing_Rule",
indent + Localization.GetString("globalCaptionTopCrippleDistributeBySpacing"),
_settings.DistributeBySpacing,
true);
RuleParameters.Add(
ruleTopCrippleDistributeBySpacing);
RuleParameters.Add(CreateCrippleSpacingTypeRule(indent, _settings.SpacingType));
// The key "TopCrippleStudCount_Rule" holds the spacing length, while
// "TopCrippleNumberOfStuds_Rule" holds the integer stud count. UpdateRuleParameters maps them back
// the same way.
RuleParameters.Add(
RuleParameterExtended.CreateDoubleLengthParameter(
"TopCrippleStudCount_Rule",
indent + Localization.GetString("globalCaptionTopCrippleStudSpacing"),
_settings.Spacing,
_doc,
true));
RuleParameters.Add(
RuleParameterExtended.CreateIntParameter(
"TopCrippleNumberOfStuds_Rule",
indent + Localization.GetString("globalCaptionTopCrippleNumberOfStuds"),
_settings.StudCount,
true));
// Diagonal, cripple-type and custom-join parameters exist only in standard mode. For wood,
// diagonal placing is first reset to false. These three parameters take a trailing flag that is
// true only for steel, where the other parameters pass true.
if(_joinedCrippleSettings == null) {
if(mt == StructuralMaterialType.Wood)
_settings.DiagonalPlacing = false;

RuleParameters.Add(
RuleParameterExtended.CreateBooleanParameter(
"TopCripplePlaceDiagonal_Rule",
indent + Localization.GetString("globalCaptionTopCripplePlaceDiagonal"),
_settings.DiagonalPlacing,
mt == StructuralMaterialType.Steel,
null));
RuleParameters.Add(
RuleParameterExtended.CreateEnumParameter<CrippleType>(
"TopCrippleType_Rule",
indent + Localization.GetString("globalCaptionCrippleType"),
_settings.PanelType,
mt == StructuralMaterialType.Steel,
false));
RuleParameters.Add(
RuleParameterExtended.CreateDoubleLengthParameter(
"TopCrippleDiagonalOffset",
indent + Localization.GetString("globalCaptionTopCrippleDiagonalOffsetTop"),
_settings.DiagonalOffset,
_doc,
mt == StructuralMaterialType.Steel));
CreateCustomJoinRuleParameters(beamCache, ct, mt);
}
// Runs the handler once with null event args, which pass the ReadOnly filter. This sets the first
// read-only state of stud count and spacing from the distribute-by-spacing value.
PropertyChangedCoOpInfo(ruleTopCrippleDistributeBySpacing, null);
}

/// <summary>
/// Offers every CrippleSpacingType except OffsetFromStart, which is listed only when it is already
/// the current value. Example: a current value of Centered gives a list without OffsetFromStart, so
/// a stored OffsetFromStart can still be shown but can't be newly picked. Keys are the enum names,
/// and the selected value is the name of spacingType.
/// </summary>
public static RuleParameterExtended CreateCrippleSpacingTypeRule(string groupIdent, CrippleSpacingType spacingType) {
var ruleSpacingType = new RuleParameterExtended {Name = "CrippleSpacingType_Rule"};
ruleSpacingType.Caption = groupIdent + Localization.GetString("globalCaptionCrippleSpacingType");
foreach(CrippleSpacingType enumValue in Enum.GetValues(typeof(CrippleSpacingType))) {
if(
enumValue != CrippleSpacingType.OffsetFromStart ||
spacingType == CrippleSpacingType.OffsetFromStart)
ruleSpacingType.AddKeyValue(
Enum.GetName(typeof(CrippleSpacingType), enumValue),
enumValue.GetCaption());
}
ruleSpacingType.ValueString = Enum.GetName(typeof(CrippleSpacingType), spacingType);
ruleSpacingType.SetDataType(typeof(string));
return ruleSpacingType;
}

/// <summary>
/// Each setting is read back through UpdateX with its current value as the second argument. Joined
/// mode stores the virtual-header flag, and standard mode writes back the custom join parameters.
/// </summary>
public void UpdateRuleParameters() {
try {
_settings.UseTrimmerFamilyForTopCripples =
RuleParameters.UpdateBoolean("ruleUseTrimmerFamilyForTopCripples", _settings.UseTrimmerFamilyForTopCripples);
_settings.DistributeBySpacing =
RuleParameters.UpdateBoolean("TopCrippleDistributeBySpacing_Rule", _settings.DistributeBySpacing);
_settings.SpacingType =
RuleParameters.UpdateEnum<CrippleSpacingType>("CrippleSpacingType_Rule", _settings.SpacingType);
_settings.DiagonalPlacing =
RuleParameters.UpdateBoolean("TopCripplePlaceDiagonal_Rule", _settings.DiagonalPlacing);
_settings.DiagonalOffset =
RuleParameters.UpdateDoubleLength("TopCrippleDiagonalOffset", _doc, _settings.DiagonalOffset);
_settings.StudCount =
RuleParameters.UpdateInt("TopCrippleNumberOfStuds_Rule", _settings.StudCount);
_settings.Spacing =
RuleParameters.UpdateDoubleLength("TopCrippleStudCount_Rule", _doc, _settings.Spacing);
_settings.PanelType =
RuleParameters.UpdateEnum<CrippleType>("TopCrippleType_Rule", _settings.PanelType);
if(_joinedCrippleSettings != null)
_joinedCrippleSettings.TopCripplesPlacingByVirtualHeader =
RuleParameters.UpdateBoolean(
"ruleTopCripplesPlacingByVirtualHeader",
_joinedCrippleSettings.TopCripplesPlacingByVirtualHeader);
else
UpdateCustomJoinParameters();
}
catch { }
}

/// <summary>
/// Static, so that it works on any parameter collection passed in, and reacts only to the
/// controlling parameter named by sender.
/// </summary>
public static void TopCripplePropertyChanges(ObservableCollectionEx<RuleParameterExtended> ruleParameters, object sender) {
try {
if(sender is RuleParameterExtended param) {
if(param.Name == "TopCrippleDistributeBySpacing_Rule") {
// Distributing by spacing locks the stud count and unlocks the spacing, and the reverse when off.
// Example: true leaves only "TopCrippleStudCount_Rule" editable.
if(param.GetValueBoolean()) {
ruleParameters.SetReadOnlyForParameter("TopCrippleNumberOfStuds_Rule", true);
ruleParameters.SetReadOnlyForParameter("TopCrippleStudCount_Rule", false);
}
else {
ruleParameters.SetReadOnlyForParameter("TopCrippleNumberOfStuds_Rule", false);
ruleParameters.SetReadOnlyForParameter("TopCrippleStudCount_Rule", true);
}
}
else if(param.Name == "CrippleSpacingType_Rule") {
// Reads the new spacing type, with Centered passed as the fallback.
var ct =
ruleParameters.UpdateEnum<CrippleSpacingType>(
"CrippleSpacingType_Rule",
CrippleSpacingType.Centered);
// For spacing types other than the three panel-based ones, the count/spacing lock is re-applied
// from the distribute-by-spacing value. For panel-based types it is left as it was.
if(ct != CrippleSpacingType.CentredWithPanelCount && ct != CrippleSpacingType.CentreOnPanel && ct != CrippleSpacingType.PanelCount)
TopCripplePropertyChanges(ruleParameters, ruleParameters.FindParameter("TopCrippleDistributeBySpacing_Rule"));
}
else if(param.Name == "TopCripplePlaceDiagonal_Rule") {
// Diagonal offset and cripple type are editable only while diagonal placing is on.
if(param.GetValueBoolean()) {
ruleParameters.SetReadOnlyForParameter("TopCrippleDiagonalOffset", false);
ruleParameters.SetReadOnlyForParameter("TopCrippleType_Rule", false);
}
else {
ruleParameters.SetReadOnlyForParameter("TopCrippleDiagonalOffset", true);
ruleParameters.SetReadOnlyForParameter("TopCrippleType_Rule", true);
}
}
}
}
catch { }
}

public virtual void PropertyChangedCoOpInfo(object sender, PropertyChangedEventArgs e) {
try {
// Changes to ReadOnly, which this handler itself sets, are skipped, so its own locking does not
// trigger it again.
if(e?.PropertyName == "ReadOnly")
return;

if(sender is RuleParameterExtended param) {
TopCripplePropertyChanges(_ruleParameters, sender);

// A visible virtual-header switch sets every other parameter read-only when off and editable when
// on. Example: off locks all of them.
if(param.Name == "ruleTopCripplesPlacingByVirtualHeader") {
if(param.IsVisible) {
var isSettingsActive = param.GetValueBoolean();
_ruleParameters
.Where(x => x.Name != "ruleTopCripplesPlacingByVirtualHeader")
.ForEachExt(x => x.ReadOnly = !isSettingsActive);
// Unlocking everything would undo the dependent locks. Replaying the three controlling parameters
// restores the read-only state each one calls for.
if(isSettingsActive) {
PropertyChangedCoOpInfo(_ruleParameters.FindParameter("TopCrippleDistributeBySpacing_Rule"), e);
PropertyChangedCoOpInfo(_ruleParameters.FindParameter("CrippleSpacingType_Rule"), e);
PropertyChangedCoOpInfo(_ruleParameters.FindParameter("TopCripplePlaceDiagonal_Rule"), e);
}
}
}
}
}
catch { }
}
}
}
