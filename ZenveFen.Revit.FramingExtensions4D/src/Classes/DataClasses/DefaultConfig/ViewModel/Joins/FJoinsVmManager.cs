/*
 * Holds the join view models for a frame and passes each update or action on to every one of them
 * in order. Each method swallows any exception, so a failure in one view model silently skips all
 * the ones after it. It also leaves no sign to the caller that anything failed.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    public class FJoinsVmManager
    {
        public List<FJoinInfoWPF> ViewModels = new List<FJoinInfoWPF>();

        public void Add(FJoinInfoWPF fJoinInfo)
        {
            ViewModels.Add(fJoinInfo);
        }

        internal void RetrigerBeamType()
        {
            try
            {
                foreach (var item in ViewModels)
                    DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(item.RuleParameters, item.GroupName);
            }
            catch { }
        }

        internal void UpdateFromRuleParameters(EndFrameSegment endSegment, Document doc)
        {
            try { ViewModels.ForEach(x => x.UpdateFromRuleParameters(endSegment, doc)); }
            catch { }
        }

        internal void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo, Document doc)
        {
            try { ViewModels.ForEach(x => x.UpdateFromRuleParameters(defaultWallFrameInfo, doc)); }
            catch { }
        }

        /// <summary>
        /// The action gets each view model's rule parameter collection in list order. If the action
        /// throws partway, the later collections are left unchanged.
        /// </summary>
        public  void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try { ViewModels.ForEach(x => actionToExecute(x.RuleParameters)); }
            catch { }
        }
    }
}
