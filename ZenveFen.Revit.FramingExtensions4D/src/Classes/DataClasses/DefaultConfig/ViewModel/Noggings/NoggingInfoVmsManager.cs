using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Forms;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The nogging rows of one kind in the framing window, one page a row, in the order of the
    /// frame's rows.
    /// </summary>
    public class NoggingInfoVmsManager
    {
        public List<NoggingBlockVm> ViewModels { get; } = new List<NoggingBlockVm>();

        /// <summary>
        /// The tree entry that shows these rows, and the frame whose rows they are.
        /// </summary>
        public NameIRuleParameterProviderExtended TreeNode { get; private set; }

        public TotalFrame Frame { get; private set; }

        public void Add(NoggingBlockVm vm)
        {
            ViewModels.Add(vm);
        }

        public void SetTreeNode(NameIRuleParameterProviderExtended treeNode, TotalFrame frame)
        {
            TreeNode = treeNode;
            Frame = frame;
        }

        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
        {
            ViewModels.ForEach(vm => vm.CreateRuleParameters(doc, lengthFormat, beamCache, ct, mt));
        }

        /// <summary>
        /// Builds the pages again for another construction or material, and lets each apply its
        /// insert switch to the new parameters.
        /// </summary>
        public void SetNoggings(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
        {
            CreateRuleParameters(doc, "", beamCache, ct, mt);
            RaisePropertyChanged("insertNoggings_Rule");
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            ViewModels.ForEach(vm => vm.UpdateFromRuleParameters(doc));
        }

        public void ExecuteOnRuleParameters(Action<NoggingBlockVm> action)
        {
            ViewModels.ForEach(action);
        }

        public void RaisePropertyChanged(string ruleName)
        {
            ViewModels.ForEach(vm => vm.RaisePropertyChanged(ruleName));
        }

        /// <summary>
        /// Lets the rows' tabs be dragged into another order.
        /// </summary>
        public void EnableDisableTabsDragDropOrdering(TabControl tabControl, bool enable)
        {
            EnableDisableDragDropOrdering(tabControl, enable);
        }

        public static void EnableDisableDragDropOrdering(TabControl tabControl, bool enable)
        {
            if (tabControl == null)
                return;
            GongSolutions.Wpf.DragDrop.DragDrop.SetIsDragSource(tabControl, enable);
            GongSolutions.Wpf.DragDrop.DragDrop.SetIsDropTarget(tabControl, enable);
        }
    }
}
