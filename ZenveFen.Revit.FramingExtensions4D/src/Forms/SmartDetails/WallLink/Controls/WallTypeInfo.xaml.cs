using System.Windows.Controls;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WallLink.Controls
{
    /// <summary>
    /// The host type that the layer configurations below it belong to (FrameHostTypeInfo as the
    /// data context): its name and how its curtain walls are placed.
    /// </summary>
    public partial class WallTypeInfo : UserControl
    {
        public WallTypeInfo()
        {
            InitializeComponent();
        }
    }
}
