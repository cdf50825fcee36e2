using System.Windows;

namespace ZenveFen.Common.UI
{
    /// <summary>
    /// Keeps a window's size and place in a settings file: the saved settings are applied now, and
    /// the window's settings are saved to the same file when it closes.
    /// </summary>
    public static class ConfigurabelWindowSettingsAutomatic
    {
        public static void BindWindowSettingsToFile(Window window, string fileName)
        {
            ConfigurableWindowSettings.Get(fileName)?.ApplySettings(window);
            window.Closing += (sender, e) => new ConfigurableWindowSettings
            {
                WindowSize = new Size(window.Width, window.Height),
                WindowLocation = new Point(window.Left, window.Top)
            }.Persist(fileName);
        }
    }
}
