using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
  /// <summary>
  /// Interaction logic for TabTemplates.xaml
  /// </summary>
  public partial class TabTemplates : ResourceDictionary
  {
    /// <summary>
    /// This constructor lets the dictionary be created from code and loads its templates.
    /// </summary>
    public TabTemplates()
    {
      InitializeComponent();
    }
  }
}
