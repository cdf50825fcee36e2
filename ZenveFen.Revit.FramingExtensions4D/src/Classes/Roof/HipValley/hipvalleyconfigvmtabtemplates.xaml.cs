/*
 * Code-behind for a XAML resource dictionary of tab templates; the constructor loads the markup
 * through InitializeComponent.
 */
using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
  /// <summary>
  /// Interaction logic for HipValleyConfigVmTabTemplates.xaml
  /// </summary>
  public partial class HipValleyConfigVmTabTemplates : ResourceDictionary
  {
    public HipValleyConfigVmTabTemplates()
    {
      InitializeComponent();
    }
  }
}
