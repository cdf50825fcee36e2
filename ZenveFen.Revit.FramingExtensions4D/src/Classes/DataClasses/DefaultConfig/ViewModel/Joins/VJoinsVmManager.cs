/*
 * Holds a list of V join view models and applies each bulk operation to every item in list order.
 * The operations are: recreating rule parameters from default frame info, refreshing beam types,
 * writing values back from an end segment or from default wall frame info, and running an action
 * on each rule parameter collection. Callers fill the list with Add or directly through the public
 * field.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    public class VJoinsVmManager
    {
        public List<VJoinInfoWPF> ViewModels = new List<VJoinInfoWPF>();
        public VJoinsVmManager()
        {
        }
        public void Add(VJoinInfoWPF vJoinInfo)
        {
            ViewModels.Add(vJoinInfo);
        }
        /// <summary>
        /// Each item gets the same defaults, document, beam cache and configuration type. If one
        /// item throws, the catch ends the loop and the items after it are left unchanged.
        /// </summary>
        public void ReCreateRuleParameters(
            DefaultFrameInfo defaultsFrameInfo,
            Document doc,
            BeamTypesCahce beamCache,
            ConfigurationType ct)
        {
            try
            {
                ViewModels.ForEach(x => x.CreateRuleParameters(
                    defaultsFrameInfo,
                    doc,
                    beamCache,
                    ct));
            }
            catch
            {
            }
        }

        internal void RetrigerBeamType()
        {
            try
            {
                foreach (var item in ViewModels)
                {
                    DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(item.RuleParameters,item.GroupName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This overload targets an end segment and the next one targets default wall frame info.
        /// Both stop at the first item that throws.
        /// </summary>
        internal void UpdateFromRuleParameters(EndFrameSegment endSegment, Document doc)
        {
            try
            {
                ViewModels.ForEach(x => x.UpdateFromRuleParameters(endSegment, doc));
            }
            catch
            {
            }
        }
        internal void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo, Document doc)
        {
            try
            {
                ViewModels.ForEach(x => x.UpdateFromRuleParameters(defaultWallFrameInfo, doc));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike FrameEndModifyVmManager.ExecuteOnRuleParameters, this method catches exceptions
        /// from the action, which also skips the items after the one that failed.
        /// </summary>
        public void ExecuteOnRuleParameters(
            Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                ViewModels.ForEach(x => actionToExecute(x.RuleParameters));
            }
            catch
            {
            }
        }
    }
}
