using System;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    /// <summary>
    /// Moving rules between the tabs of the smart details window: a rule goes only to a tab of
    /// the same kind of rule.
    /// </summary>
    public class SmartDetailsTabDragDrop
    {
        /// <summary>
        /// Lets the rule tabs of the window be dragged and dropped.
        /// </summary>
        public SmartDetailsTabDragDrop(TreeConfigMainWindow form)
        {
            GongSolutions.Wpf.DragDrop.DragDrop.SetIsDragSource(form.tc, true);
            GongSolutions.Wpf.DragDrop.DragDrop.SetIsDropTarget(form.tc, true);
        }

        /// <summary>
        /// The kind of the rule, the same for all its numbered copies (LineSideFaces2 to 4 are
        /// LineSideFaces): the rule's class just below LineBasedRule or PointBasedRule.
        /// </summary>
        public static Type GetTypeForRuleComparison(SDRule rule)
        {
            Type type = rule.GetType();
            while (type.BaseType != null && type.BaseType != typeof(LineBasedRule) && type.BaseType != typeof(PointBasedRule) && type.BaseType != typeof(SDRule))
            {
                type = type.BaseType;
            }
            return type;
        }
    }
}
