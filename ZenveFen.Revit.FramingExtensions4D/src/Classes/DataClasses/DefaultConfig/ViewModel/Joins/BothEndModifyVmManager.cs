/*
 * Wraps two per-end join view model managers, one for each end of a wall frame, and sends every
 * operation to both, left end first and then right. The constructor builds both ends from the same
 * frame, document, beam cache and event aggregator, so their tabs and rule parameters share that
 * context.
 */
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    public class BothEndModifyVmManager
    {
        private FrameEndModifyVmManager _leftEndManager;
        private FrameEndModifyVmManager _rightEndManager;
        public BothEndModifyVmManager(EndFrameSegment leftEnd, EndFrameSegment rightEnd, TotalFrame totalWallFrame, Document doc, BeamTypesCahce beamCache, IEventAggregator eventAggregator)
        {
            _leftEndManager = new FrameEndModifyVmManager(leftEnd, totalWallFrame, doc, beamCache, eventAggregator);
            _rightEndManager = new FrameEndModifyVmManager(rightEnd, totalWallFrame, doc, beamCache, eventAggregator);
        }

        /// <summary>
        /// The left end is refreshed before the right, and each end only updates the join kind it
        /// built.
        /// </summary>
        public void RetriggerBeamTypes()
        {
            _leftEndManager.RetrigerBeamType();
            _rightEndManager.RetrigerBeamType();
        }

        public void UpdateFromRuleParameters()
        {
            _leftEndManager.UpdateFromRuleParameters();
            _rightEndManager.UpdateFromRuleParameters();
        }

        public void ExecuteOnRuleParameters(
            Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            _leftEndManager.ExecuteOnRuleParameters(actionToExecute);
            _rightEndManager.ExecuteOnRuleParameters(actionToExecute);
        }
        /// <summary>
        /// Starts from the left end's collection, which GetTabs creates fresh on every call, and
        /// appends the right end's tabs to it, so left tabs always come first.
        /// </summary>
        internal ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
        {
            ObservableCollectionEx<IRuleParameterExtendedProvider> providers = _leftEndManager.GetTabs();
            foreach (var item in _rightEndManager.GetTabs())
            {
                providers.Add(item);
            }
            return providers;
        }
    }
}
