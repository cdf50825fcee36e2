/*
 * Holds the siding nailing settings: three persisted filter rules, an x-axis nail layout and a
 * nailing device index. The filtering view model and the command that edits it are excluded from
 * XML and exist only at runtime. The command copies the three saved filters into the view model
 * and opens a three-filter dialog. When the user confirms, it converts the filters back into
 * FilterRules. FilteringVM has to be assigned before the command runs, and FilterRules.Filters
 * needs at least three entries. Otherwise the exception is swallowed and nothing changes.
 */
using System.Windows.Input;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.WPFStyles.Base;
using Ac.Mui;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using ZenveFen.Common.Filtering.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SidingNailingConfig : UiGroupCaption
    {
       
        private FilteringBy3ViewModel<Element, Parameter, object> _filteringVm;
        
        private ICommand _editInsertDetailFilterCommand;
        [XmlIgnore]
        public ICommand ShowFilteringCommand
        {
            // The command is created on first access and reused after that.
            get { return _editInsertDetailFilterCommand ?? (_editInsertDetailFilterCommand = new RelayCommandWithRS(ExecuteShowFilteringCommand)); }
            set { _editInsertDetailFilterCommand = value; }
        }
        [XmlIgnore]

        public FilteringBy3ViewModel<Element, Parameter, object> FilteringVM
        {
            get { return _filteringVm; }
            set { _filteringVm = value; OnPropertyChanged(nameof(FilteringVM)); }
        }

       
        /// <summary>
        /// This is the persisted form of the filters; entries 0, 1 and 2 pair with Filter1, Filter2
        /// and Filter3 of the view model.
        /// </summary>
        public FilteringRules FilterRules { get; set; } = new FilteringRules();
        
        /// <summary>
        /// New objects start with the layout from CreateDefaultLayout.
        /// </summary>
        private XAxisSettings _layoutSetting = CreateDefaultLayout();

        public XAxisSettings LayoutSetting
        {
            get { return _layoutSetting; }
            set { _layoutSetting = value; OnPropertyChanged("LayoutSetting"); }
        }

        /// <summary>
        /// Starts at 20 unless a value is set or loaded.
        /// </summary>
        private int _nailingDeviceIndex = 20;

        public int NailingDeviceIndex
        {
            get { return _nailingDeviceIndex; }
            set
            {
                _nailingDeviceIndex = value;
                OnPropertyChanged(nameof(NailingDeviceIndex));
            }
        }
        private void ExecuteShowFilteringCommand(object param)
        {
            try
            {
            ThreeFilterWindow win = new ThreeFilterWindow();
            // Loading the saved rules first makes the dialog open on the persisted state rather
            // than on whatever the view model last held.
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(FilteringVM.Filter1, FilterRules.Filters[0]);
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(FilteringVM.Filter2, FilterRules.Filters[1]);
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(FilteringVM.Filter3, FilterRules.Filters[2]);
            win.DataContext = FilteringVM;
            win.Title = Localization.GetString("labelNailersFilter");
            // Only a true dialog result writes back; a cancel or a null result leaves FilterRules
            // as it was.
            if (win.ShowDialog() == true)
            {
                FilterRules.Filters[0] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilteringVM.Filter1);
                FilterRules.Filters[1] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilteringVM.Filter2);
                FilterRules.Filters[2] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilteringVM.Filter3);
            }
            }
            catch
            {

            }
        }
        public static SidingNailingConfig InitNew()
        {
            var config = new SidingNailingConfig();
            
            return config;
        }
        public static XAxisSettings CreateDefaultLayout()
        {
            // Returns a new object on each call, so configurations never share one layout
            // instance. The layout is centered and uses the fixed number and fixed distance rule,
            // with FixedNumberInteger set to 1.
            return new XAxisSettings { FixedNumber = 0.032808398950131233, FixedMaximalDistance = 0.032808398950131233, FixedNumberInteger = 1, LayoutDirection = LayoutDirection.Center, LayoutRule = LayoutRule.fixednumberAndfixeddistance };
        }
    }
}
