namespace ZenveFen.CommonControls
{
    /// <summary>
    /// Made by a tool before it opens a window whose XAML names this assembly: making it loads the
    /// assembly into the host, so that its controls resolve.
    /// </summary>
    public class CommonControlsHack
    {
    }
}
