/*
 * Builds and syncs the settings view models for the top and bottom cripples of an opening, both
 * working on blocks passed in at construction. CreateRuleParameters must run first: it creates
 * both child view models, then puts a "TopAndBottomCripplesAreSame" boolean at the head of the top
 * list. Toggling that flag hides the bottom view model and renames the top one.
 * UpdateRuleParameters writes both children back, stores the flag on the top block's settings,
 * and, when the flag is set, copies the top connection onto the bottom block.
 */
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using System.ComponentModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins {
public class CustomTopBottomCrippleVm {
readonly TopCrippleBlock _topCrippleBlock;
readonly BottomCrippleBlock _bottomCrippleBlock;

private IEventAggregator _eventAggregator;
public CustomTopCrippleVm TopCrippleVM { get; set; }
public CustomBottomCrippleVm BottomCrippleVM { get; set; }

public CustomTopBottomCrippleVm(
TopCrippleBlock topCrippleBlock,
BottomCrippleBlock bottomCrippleBlock,
IEventAggregator eventAggregator) {
_eventAggregator = eventAggregator;
_bottomCrippleBlock = bottomCrippleBlock;
_topCrippleBlock = topCrippleBlock;
}

public void Sync(bool topAndBottomCripplesAreSame) {
SetVisibilityAndNames(topAndBottomCripplesAreSame);
}

/// <summary>
/// Null checks let Sync run before CreateRuleParameters has created the children; in that case it
/// does nothing.
/// </summary>
private void SetVisibilityAndNames(bool topAndBottomCripplesAreSame) {
if(BottomCrippleVM != null)
BottomCrippleVM.IsVisible = !topAndBottomCripplesAreSame;

if(topAndBottomCripplesAreSame) {
if(TopCrippleVM != null)
TopCrippleVM.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopBottomCripples");
}
else {
if(TopCrippleVM != null)
TopCrippleVM.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopCripple");
if(BottomCrippleVM != null)
BottomCrippleVM.DisplayName = FramingLocalizationUtils.GetString("globalCaptionBottomCripple");
}
}

private void CripplesAreSameChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs) {
// A sender that is not a RuleParameterExtended, or has no boolean value, gives null and is
// ignored.
var boolValue = (sender as RuleParameterExtended)?.GetValueBoolean();
if(boolValue != null)
Sync(boolValue.Value);
}

public void CreateRuleParameters(
bool extendEndsEnabled,
bool isInstanceConfiguration,
TypesFilter typesFilter,
Document doc,
BeamTypesCahce beamCache,
ConfigurationType ct,
StructuralMaterialType mt) {
TopCrippleVM =
new CustomTopCrippleVm(
_topCrippleBlock,
extendEndsEnabled,
isInstanceConfiguration,
typesFilter,
doc,
_eventAggregator);
TopCrippleVM.CreateRuleParameters(beamCache, ct, mt);

BottomCrippleVM =
new CustomBottomCrippleVm(
_bottomCrippleBlock,
extendEndsEnabled,
isInstanceConfiguration,
typesFilter,
doc,
_eventAggregator);
BottomCrippleVM.CreateRuleParameters(beamCache, ct, mt);

var rpTopAndBottomCripplesAreSame =
RuleParameterExtended.CreateBooleanParameter(
"TopAndBottomCripplesAreSame",
"    " + FramingLocalizationUtils.GetString("globalCaptionTopBottomCripplesAreEqual"),
_topCrippleBlock.Settings.TopAndBottomCripplesAreSame,
true);
// The handler is wrapped by MakeWeakSpecial, which is also given a lambda that removes the wrapped
// handler from this parameter.
rpTopAndBottomCripplesAreSame.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(new PropertyChangedEventHandler(CripplesAreSameChanged), e => rpTopAndBottomCripplesAreSame.PropertyChanged -= e);

// The flag goes first in the top list, and UpdateRuleParameters later reads it back from that same
// list by name.
TopCrippleVM.RuleParameters.Insert(0, rpTopAndBottomCripplesAreSame);
// Sets the first visibility and captions from the stored setting, because the handler only runs on
// later changes.
SetVisibilityAndNames(_topCrippleBlock.Settings.TopAndBottomCripplesAreSame);
}

public void UpdateRuleParameters() {
// Throws if CreateRuleParameters has not run, since both view models are used without null checks.
TopCrippleVM.UpdateRuleParameters();
BottomCrippleVM.UpdateRuleParameters();

_topCrippleBlock.Settings.TopAndBottomCripplesAreSame =
TopCrippleVM.RuleParameters.UpdateBoolean("TopAndBottomCripplesAreSame", _topCrippleBlock.Settings.TopAndBottomCripplesAreSame);

// This runs after both children have written back, so the bottom block gets the top connection as
// it was just edited, and whatever the hidden bottom view model wrote to its own connection is
// replaced.
if(_topCrippleBlock.Settings.TopAndBottomCripplesAreSame) {
_bottomCrippleBlock.CustomConnection = _topCrippleBlock.CustomConnection.CloneXML();
_bottomCrippleBlock.Settings.AlignBottomCripplesWithTopCripples = true;
}
}
}
}
