/*
 * Holds the state behind the default frame info window: create data for additional elements, a
 * mode number, and the vertical additional element view model and info, each exposed through a
 * plain property with no checks. A private constructor records the frame host type and the types
 * filter. Field initializers give each instance its own event aggregator and a tree info set up
 * for a wooden wall frame. RefreshData pushes the tree info onto the tree tabs, and
 * ShowHideTypesFilterTab sets the filter tab's visibility.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZenveFen.CollectionExtensions;
using ZenveFen.CommonControls;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Common;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Repository;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Forms {
    public partial class DefaultFrameInfoWPF {
        public AdditionalElementCreateData AdditionlElementInfo
        {
            get
            {
                return _additionlElementInfo;
            }
            set
            {
                _additionlElementInfo = value;
            }
        }

        public int Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }

        public VerAdditionalElementVM VerAdditionalElementInfoVm
        {
            get
            {
                return _verAdditionalElementInfoVM;
            }
            set
            {
                _verAdditionalElementInfoVM = value;
            }
        }

        public AdditionalVerticalInfo AdditionlVertElementInfo
        {
            get { return _additionlVertElementInfo; }
            set { _additionlVertElementInfo = value; }
        }
        #region Private fields
        /// <summary>
        /// A new aggregator per window rather than a shared one, so anything that subscribes must
        /// be handed this instance.
        /// </summary>
        readonly IEventAggregator _eventAggregator = new EventAggregator();

        /// <summary>
        /// Built for a wooden wall frame when the instance is created, before the constructor body
        /// runs.
        /// </summary>
        TreeNodesInfoVM treeInfo =
            new TreeNodesInfoVM(FrameHostType.WallFrame,
                                   StructuralMaterialType.Wood);
        #endregion //Private fields

        /// <summary>
        /// Private, so instances can only come from code inside this class; both arguments are
        /// stored as given, with no null check.
        /// </summary>
        private DefaultFrameInfoWPF(FrameHostType ft, TypesFilter typesFilter) {
            _typesFilter = typesFilter;
            _frameType = ft;
        }

        #region Internal Refresh Methods
        /// <summary>
        /// Empty lambdas rather than null, so callers can invoke these without a check; assigning
        /// replaces the action, while += adds to it.
        /// </summary>
        public Action RefreshStandardNoggingManagers = () => { };
        public Action RefreshVerticalNoggingManagers = () => { };

        /// <summary>
        /// Brings the tree's nodes in line with the tree information: their captions, icons and
        /// visibility.
        /// </summary>
        private void RefreshData() {
            TreeInfo.SetTo(TreeTabs);
        }

        /// <summary>Shows or hides the types filter tab, as the tool settings turn the filter on or off.</summary>
        private void ShowHideTypesFilterTab(bool show) {
            // If the filter view model does not exist yet, the call does nothing and the requested
            // state is not remembered.
            if (_filterTypesVm != null) _filterTypesVm.IsVisible = show;
        }
        #endregion // Internal Refresh Methods
    }
}
