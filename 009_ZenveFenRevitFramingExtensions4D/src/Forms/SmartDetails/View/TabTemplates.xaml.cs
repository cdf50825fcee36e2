using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
  /// <summary>
  /// Interaction logic for TabTemplates.xaml
  /// </summary>
  public partial class TabTemplates : ResourceDictionary
  {
    /// <summary>
    /// This empty constructor only lets the dictionary be created from code.
    /// </summary>
    public TabTemplates()
    {
    }
  }
}
