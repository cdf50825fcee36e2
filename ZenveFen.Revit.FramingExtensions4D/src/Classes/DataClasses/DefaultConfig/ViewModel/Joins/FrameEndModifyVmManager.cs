/*
 * Builds and drives the view model for the join at one end of a wall frame. Init runs once from
 * the constructor and reads the end segment's join type to create at most one of three view
 * models: an L join, a free join held in an FJoinsVmManager, or a V join. Every later method
 * checks which field is non-null and forwards to it. An end whose type matches none of the three,
 * or whose creation failed, gets no view model and does nothing.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using Autodesk.Revit.DB;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using System;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Prism.Events;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    public class FrameEndModifyVmManager
    {
        private readonly EndFrameSegment _endSegment;
        private readonly TotalFrame _totalWallFrame;
        private readonly Document _doc;
        private readonly BeamTypesCahce _beamCache;
        /// <summary>
        /// Init sets at most one of these three, chosen by join type, and the others stay null.
        /// </summary>
        private LJoinInfoVM _lJoinInfoOuter;
        private FJoinsVmManager _freeJoinsManager;
        private VJoinInfoWPF _vJoinInfo;
        private IEventAggregator _eventAggregator;

        public FrameEndModifyVmManager(EndFrameSegment endSegment, TotalFrame totalWallFrame, Document doc, BeamTypesCahce beamCache, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _endSegment = endSegment;
            _totalWallFrame = totalWallFrame;
            _doc = doc;
            _beamCache = beamCache;
            Init();
        }
        /// <summary>
        /// Checks L, then F, then V. If anything throws, the catch discards the error, but a field
        /// assigned before the throw stays set.
        /// </summary>
        private void Init()
        {
            try
            {
                // The type filter and the formula setting come from the frame's shared info and
                // are passed unchanged to whichever view model is created.
                TypesFilter filter = _totalWallFrame.CommonWallFrameInfo.Filter;
                bool enbaleFormulars = _totalWallFrame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
                if (_endSegment.JoinType.IsLJoin())
                {
                    _lJoinInfoOuter = new LJoinInfoVM(_endSegment.JoinType, filter, enbaleFormulars, _eventAggregator);
                    _lJoinInfoOuter.CreateRuleParameters(_endSegment, _doc, _totalWallFrame, _beamCache, _totalWallFrame.GetConfigurationType());
                }
                else if (_endSegment.JoinType.IsFJoin())
                {
                    // The free join view model is kept in a manager's list rather than in a field,
                    // so the other methods reach it through ViewModels and the manager's
                    // forwarding calls.
                    _freeJoinsManager = new FJoinsVmManager();
                    var fj = new FJoinInfoWPF(_endSegment.JoinType, filter, enbaleFormulars, _eventAggregator);
                    fj.CreateRuleParameters(_endSegment, _doc, _totalWallFrame, _beamCache, _totalWallFrame.GetConfigurationType());
                    _freeJoinsManager.Add(fj);
                }
                else if (_endSegment.JoinType.IsVJoin())
                {
                    _vJoinInfo = new VJoinInfoWPF(_endSegment.JoinType, filter, enbaleFormulars, _eventAggregator);
                    _vJoinInfo.CreateRuleParameters(_endSegment, _doc, _totalWallFrame, _beamCache, _totalWallFrame.GetConfigurationType());
                }

            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns a new collection on every call, so BothEndModifyVmManager can append to it. The
        /// collection is empty when no join view model exists.
        /// </summary>
        public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
        {
            ObservableCollectionEx<IRuleParameterExtendedProvider> providers = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            try
            {
                if(_freeJoinsManager != null)
                {
                    foreach (var item in _freeJoinsManager.ViewModels)
                    {
                        providers.Add(item);
                    }
                }
                if(_lJoinInfoOuter != null)
                {
                    providers.Add(_lJoinInfoOuter);
                }
                if (_vJoinInfo != null)
                {
                    providers.Add(_vJoinInfo);
                }
            }
            catch
            {
            }

            return providers;
        }

        /// <summary>
        /// L and V joins refresh their beam types through the shared DefaultFrameInfoWPF helper,
        /// passing their own rule parameters and group name, while free joins delegate to their
        /// manager.
        /// </summary>
        internal void RetrigerBeamType()
        {
            try
            {
                if (_freeJoinsManager != null)
                {
                    _freeJoinsManager.RetrigerBeamType();
                }
                if (_lJoinInfoOuter != null)
                {
                    DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(_lJoinInfoOuter.RuleParameters, _lJoinInfoOuter.GroupName);
                }
                if (_vJoinInfo != null)
                {
                    DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(_vJoinInfo.RuleParameters, _vJoinInfo.GroupName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the edited rule parameter values back against this end segment and document.
        /// </summary>
        internal void UpdateFromRuleParameters()
        {
            try
            {
                if (_freeJoinsManager != null)
                {
                    _freeJoinsManager.UpdateFromRuleParameters(_endSegment, _doc);
                }
                if (_lJoinInfoOuter != null)
                {
                    _lJoinInfoOuter.UpdateFromRuleParameters(_endSegment, _doc);
                }
                if (_vJoinInfo != null)
                {
                    _vJoinInfo.UpdateFromRuleParameters(_endSegment, _doc);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs the action on the rule parameter collection of each existing view model. This
        /// method has no try block, so an exception thrown by the action reaches the caller.
        /// </summary>
        public void ExecuteOnRuleParameters(
            Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            if (_freeJoinsManager != null)
            {
                _freeJoinsManager.ExecuteOnRuleParameters(actionToExecute);
            }
            if (_lJoinInfoOuter != null)
            {
                actionToExecute(_lJoinInfoOuter.RuleParameters);
            }
            if (_vJoinInfo != null)
            {
                actionToExecute(_vJoinInfo.RuleParameters);
            }
        }
    }
}
