using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    /// <summary>
    /// The modeless window shown while a part is picked to split (SplitSingleVM as the data
    /// context): the side from which horizontal sheathing is placed, and Close.
    /// </summary>
    public partial class SpliSinglePartForm : Window
    {
        public SpliSinglePartForm()
        {
            InitializeComponent();
        }
    }
}
