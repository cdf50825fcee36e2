namespace ZenveFen.CncWood.ExporterConfiguration.ConfigSelection.View
{
    /// <summary>
    /// The dialog that ConfigSelectionViewShower shows to select one export configuration; its view
    /// model is its DataContext.
    /// </summary>
    public partial class ConfigSelectionMainView : System.Windows.Window
    {
        public ConfigSelectionMainView()
        {
            InitializeComponent();
        }
    }
}
