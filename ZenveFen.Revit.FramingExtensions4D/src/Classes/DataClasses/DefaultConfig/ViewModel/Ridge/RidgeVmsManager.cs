/*
 * Builds and holds the view models for the ridge framing settings, each one wrapping a section of
 * the shared FrameRidgeSettings. The constructor only stores the document, settings and event
 * aggregator, so Create must run before Update, GetTabs or ExecuteOnRuleParameters has anything to
 * work on. Create makes seven stud-block view models and pairs the top and bottom simple and
 * cripple blocks under two double-tab containers. GetTabs exposes five top-level entries, while
 * Update and ExecuteOnRuleParameters go through the seven blocks directly. Every public method
 * swallows exceptions, so a failure partway leaves the later blocks unbuilt or unvisited.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.View;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge
{
    public class RidgeVmsManager
    {
        private RidgeInfoVM _ridgeInfo;
        private RidgeBlockVm _steepedTopPlateRidgeVm;
        private RidgeBlockVm _steepedBottomPlateRidgeVm;
        private RidgeBlockVm _simpleTopPlateRidgeVm;
        private RidgeBlockVm _crippleTopPlateRidgeVm;
        private RidgeBlockVm _simpleBottomPlateRidgeVm;
        private RidgeBlockVm _crippleBottomPlateRidgeVm;
        private MiddleStudBlockVm _middleStudRidgeVm;
        private SimpleAndCrippleRidgeDoubleTab _topSimpleAndCrippleRidgeVm;
        private SimpleAndCrippleRidgeDoubleTab _bottomSimpleAndCrippleRidgeVm;
        /// <summary>
        /// Source of each block's settings section; every block view model built in Create takes
        /// its own sub-object of this instance.
        /// </summary>
        private readonly FrameRidgeSettings _ridgeSettings;
        private readonly Document _doc;
        private IEventAggregator _eventAggregator;

        public RidgeVmsManager(Document doc, FrameRidgeSettings ridgeSettings, IEventAggregator eventAggregator ) {
            _eventAggregator = eventAggregator;
            _doc = doc;
            _ridgeSettings = ridgeSettings;
        }

        /// <summary>
        /// Each block is built and then given its custom join rule parameters from the same beam
        /// cache, configuration type and material type, in that order. If any step throws, the
        /// empty catch leaves every field after that point null, or holding the value from an
        /// earlier call.
        /// </summary>
        public void Create(BeamTypesCahce beamCache,ConfigurationType ct, StructuralMaterialType mt) {
            try {
                // The stepped blocks get null as the last constructor argument, so only the simple
                // and cripple blocks receive the shared OtherRidgeSettingsVm.
                _steepedTopPlateRidgeVm = new RidgeBlockVm(_ridgeSettings.SteppedTopPlateRidge,false, StudType.RidgeStud, false, null,_doc, _eventAggregator, null) { DisplayName = FramingLocalizationUtils.GetString("globalCaptionSteppedTopRidgeStuds") };
                _steepedTopPlateRidgeVm.CreateCustomJoinRuleParameters(beamCache,ct, mt, true);
                _steepedBottomPlateRidgeVm = new RidgeBlockVm(_ridgeSettings.SteppedBottomPlateRidge,false, StudType.RidgeStud, false, null, _doc, _eventAggregator, null) { DisplayName = FramingLocalizationUtils.GetString("globalCaptionSteppedBottomRidgeStuds") };
                _steepedBottomPlateRidgeVm.CreateCustomJoinRuleParameters(beamCache,ct, mt, true);
                // One instance is passed to all four simple and cripple blocks, so a change made
                // through one of them is seen by the other three.
                var otherSettings = new OtherRidgeSettingsVm(_ridgeSettings.OtherSettings);

                _simpleTopPlateRidgeVm = new RidgeBlockVm(_ridgeSettings.SimpleTopPlateRidge,false, StudType.TopCrippleRidgeStud, false, null, _doc, _eventAggregator, otherSettings) { DisplayName = FramingLocalizationUtils.GetString("globalCaptionRidgeStud") };
                _simpleTopPlateRidgeVm.CreateCustomJoinRuleParameters(beamCache,ct, mt, true);
                _crippleTopPlateRidgeVm = new RidgeBlockVm(_ridgeSettings.CrippleTopPlateRidge, false,StudType.TopCrippleRidgeStud, false,null, _doc,_eventAggregator, otherSettings ) {  DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopCripple")};
                _crippleTopPlateRidgeVm.CreateCustomJoinRuleParameters(beamCache,ct, mt, true);
               _topSimpleAndCrippleRidgeVm = new SimpleAndCrippleRidgeDoubleTab() {DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopRidgeStuds") };
                // The double tab holds its two blocks as the value of a single rule parameter
                // rather than as separate tabs; that parameter is marked with the "TabsInTab"
                // tooltip description.
                _topSimpleAndCrippleRidgeVm.RuleParameters.Add(new RuleParameterExtended(){ValueObject = new ObservableCollectionEx<IRuleParameterExtendedProvider>(){_simpleTopPlateRidgeVm,_crippleTopPlateRidgeVm}, ToolTipDescription = "TabsInTab"});

                _simpleBottomPlateRidgeVm = new RidgeBlockVm(_ridgeSettings.SimpleBottomPlateRidge, false, StudType.TopCrippleRidgeStud, false, null, _doc, _eventAggregator, otherSettings) { DisplayName = FramingLocalizationUtils.GetString("globalCaptionRidgeStud") };
                _simpleBottomPlateRidgeVm.CreateCustomJoinRuleParameters(beamCache,ct, mt, true);
                _crippleBottomPlateRidgeVm = new RidgeBlockVm(_ridgeSettings.CrippledBottomPlateRidge, false,StudType.TopCrippleRidgeStud, false,null, _doc, _eventAggregator, otherSettings) { DisplayName = FramingLocalizationUtils.GetString("globalCaptionBottomCriples") };
                _crippleBottomPlateRidgeVm.CreateCustomJoinRuleParameters(beamCache,ct, mt, true);
                _bottomSimpleAndCrippleRidgeVm = new SimpleAndCrippleRidgeDoubleTab() {DisplayName = FramingLocalizationUtils.GetString("globalCaptionBottomRidgeStuds") };
                _bottomSimpleAndCrippleRidgeVm.RuleParameters.Add(new RuleParameterExtended() { ValueObject = new ObservableCollectionEx<IRuleParameterExtendedProvider>() { _simpleBottomPlateRidgeVm, _crippleBottomPlateRidgeVm }, ToolTipDescription = "TabsInTab" });
              // Unlike the other blocks, this one uses VerticalStud and takes no other-settings
              // argument.
              _middleStudRidgeVm = new MiddleStudBlockVm (_ridgeSettings.MiddleStudRidge, false, StudType.VerticalStud, false, null, _doc, _eventAggregator) { DisplayName = FramingLocalizationUtils.GetString("globalCaptionMiddleStud") };
                _middleStudRidgeVm.CreateCustomJoinRuleParameters(beamCache,ct, mt, true);

            }
            catch { }
        }

        /// <summary>
        /// Only the two simple blocks are null-checked. If Create failed, a null stepped, cripple
        /// or middle block throws into the empty catch, and every block listed after it is skipped.
        /// </summary>
        public void Update() {
            try {
                _steepedTopPlateRidgeVm.UpdateCustomJoinParameters();
                _steepedBottomPlateRidgeVm.UpdateCustomJoinParameters();
                _simpleBottomPlateRidgeVm?.UpdateCustomJoinParameters();
                _simpleTopPlateRidgeVm?.UpdateCustomJoinParameters();
                _crippleBottomPlateRidgeVm.UpdateCustomJoinParameters();
                _crippleTopPlateRidgeVm.UpdateCustomJoinParameters();
                _middleStudRidgeVm.UpdateCustomJoinParameters();
            }
            catch { }
        }

        /// <summary>
        /// Returns five entries: the simple and cripple blocks appear only inside the two double
        /// tabs, not at the top level. A new collection is built on each call. Before Create, the
        /// entries are null.
        /// </summary>
        public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs() {
            return new ObservableCollectionEx<IRuleParameterExtendedProvider>() {
                _topSimpleAndCrippleRidgeVm,
                _bottomSimpleAndCrippleRidgeVm,
                _steepedTopPlateRidgeVm,
                _steepedBottomPlateRidgeVm,
                _middleStudRidgeVm
            };
        }

        /// <summary>
        /// Visits the seven stud blocks, not the two double-tab containers. A block that is still
        /// null passes null to the action, so the action must accept a null collection. An
        /// exception from the action stops the remaining blocks from being visited.
        /// </summary>
        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute) {
            try {
                actionToExecute?.Invoke(_steepedTopPlateRidgeVm?.RuleParameters);
                actionToExecute?.Invoke(_steepedBottomPlateRidgeVm?.RuleParameters);
                actionToExecute?.Invoke(_simpleTopPlateRidgeVm?.RuleParameters);
                actionToExecute?.Invoke(_crippleTopPlateRidgeVm?.RuleParameters);
               actionToExecute?.Invoke(_simpleBottomPlateRidgeVm?.RuleParameters);
                actionToExecute?.Invoke(_crippleBottomPlateRidgeVm?.RuleParameters);
                actionToExecute?.Invoke(_middleStudRidgeVm?.RuleParameters);
            }
            catch { }
        }
        
    }
}
