/*
 * Sets up the tree window for editing one CustomJoinVm. The constructor stores the setup,
 * subscribes to its PropertyChanged and adds a single "Custom Join" node. That node and its one
 * tab provider both hold the same setup as Data. Whenever the setup raises PropertyChanged, and
 * once after the node is built, each tab provider in each node is asked through reflection to run
 * RefreshTabImages with the setup. Failures are caught and ignored.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms;
using System.ComponentModel;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using ZenveFen.Revit.WPFStyles.ObservableCollections;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CustomJoinVmTreeWindowVM:
        TreeWindowVM
    {
        private WPF_DOC_HACk _RDOC;

        public WPF_DOC_HACk RDOC
        {
            get { return _RDOC; }
            set { _RDOC = value; }
        }

        
        
        
        public CustomJoinVm SAS
        {

            get { return _sas; }
            set { _sas = value; }
        }

        
        private CustomJoinVm _sas = new CustomJoinVm();
        
        /// <summary>
        /// Subscribes to the setup's PropertyChanged before building the tabs; InitTabs then
        /// triggers the first refresh itself.
        /// </summary>
        public CustomJoinVmTreeWindowVM(CustomJoinVm sas)
        {
            _sas = sas;
            _sas.PropertyChanged += SettingsChangeed;
            InitTabs();
        }


        private string TreeImagesBasePath
        {
            get { return @"PartConfiguration\Resources\Images\Tree\"; }
        }

        private void InitTabs()
        {

            CustomJoinVmTabProvider t1 = new CustomJoinVmTabProvider();
            t1.Data = _sas;
         
            var nodeName = "Custom Join";
            var tabs = new ObservableCollectionEx<ITreeViewTabProvider>() {t1,};
            TreeViewNodeProvider tn1 = new TreeViewNodeProvider(nodeName, tabs, "CustomJoin");
            tn1.Data = _sas;
            TreeNodes.Add(tn1);
            // Null sender and arguments are fine here because the handler reads neither, so this
            // runs the first image refresh once the node exists.
            SettingsChangeed(null, null);
        }

        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                foreach (TreeViewNodeProvider tabsProvider in TreeNodes)
                {
                    foreach (ITreeViewTabProvider prv in tabsProvider.TabsProvider)
                    {
                        try
                        {
                            // GetMethod returns null when the provider has no public
                            // RefreshTabImages. The resulting exception, like any from the call
                            // itself, is caught, so the other providers still refresh.
                            var method = prv.GetType().GetMethod("RefreshTabImages");
                            method.Invoke(prv, new object[] { SAS });
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
