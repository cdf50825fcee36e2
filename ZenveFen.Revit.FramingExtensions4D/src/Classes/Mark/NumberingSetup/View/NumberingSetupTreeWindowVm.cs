/*
 * Builds the tree-window view model for one numbering setup: the configuration is wrapped in a
 * NumberingSetupConfigurationVm, and InitTabs places three tabs, each bound to that same view
 * model, under a single tree node.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public class NumberingSetupTreeWindowVm : TreeWindowVM
    {
        public NumberingSetupTreeWindowVm(Numbering.NumberingSetupConfiguration sas, Autodesk.Revit.DB.Document doc)
        {
            // A new EventAggregator per window means events published through it reach only
            // subscribers registered on this aggregator.
            SAS = new NumberingSetupConfigurationVm(sas, doc, new Prism.Events.EventAggregator());
            InitTabs();
        }

        private void InitTabs()
        {
            var tabConfiguration1 = new NumberingSetupConfigurationTab();
            tabConfiguration1.Data = SAS;

            var tabConfiguration2 = new NumberingSetupFrameHostConfigurationTab();
            tabConfiguration2.Data = SAS;

            var tabConfiguration3 = new NumberingSetupPartsConfigurationTab();
            tabConfiguration3.Data = SAS;

            var tabNodeName = "Numbering Setup";
            // Collection order sets tab order: frame host, then parts, then the general numbering
            // setup tab last, at index 2.
            var tabs = new WPFStyles.ObservableCollections.ObservableCollectionEx<ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces.ITreeViewTabProvider>()
            {
                tabConfiguration2,
                tabConfiguration3,
                tabConfiguration1
            };
            var newNode = new TreeViewNodeProvider(tabNodeName, tabs, "NumberingSetup");
            newNode.Data = SAS;

            TreeNodes.Add(newNode);
        }
        public NumberingSetupConfigurationVm SAS { get; set; }
    }
}
