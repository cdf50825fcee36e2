// Stand-in for HelixToolkit.Wpf's XAML namespace: maps http://helix-toolkit.org/wpf to HelixToolkit.Wpf.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://helix-toolkit.org/wpf", "HelixToolkit.Wpf")]
