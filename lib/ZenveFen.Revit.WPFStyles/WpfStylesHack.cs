namespace ZenveFen.Revit.WPFStyles
{
    /// <summary>
    /// Made by a tool before it opens a window whose XAML names this assembly: making it loads the
    /// assembly into the host, so that its styles and controls resolve.
    /// </summary>
    public class WpfStylesHack
    {
    }
}
