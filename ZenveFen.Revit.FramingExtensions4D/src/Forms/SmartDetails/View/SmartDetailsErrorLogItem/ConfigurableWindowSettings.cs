using ZenveFen.Utilities.AppDomainUtils;
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;

namespace ZenveFen.Common.UI
{
    /// <summary>
    /// Provides the logic to apply and persist the settings of the <see cref="Window"/>.
    /// </summary>
    public class ConfigurableWindowSettings
    {
        /// <inheritdoc cref="ConfigurableWindowSettings"/>
        public ConfigurableWindowSettings() { }
        #region Properties

        /// <summary>
        /// Location of the window
        /// </summary>
        /// <returns>Point as type: System.Windows.Point</returns>
        public Point WindowLocation { get; set; }
        /// <summary>
        /// Size of the window
        /// </summary>
        /// <returns>Size as type: System.Windows.Size</returns>
        public Size WindowSize { get; set; }
        /// <summary>
        /// Is the function expanded 
        /// </summary>
        /// <returns>Boolean</returns>
        public bool IsExpanded { get; set; }
        #endregion
        /// <summary>
        /// Apply the settings on the specified <see cref="Window"/>.
        /// </summary>
        /// <param name="window"> The <see cref="Window"/> to apply the settings on.</param>
        public void ApplySettings(Window window)
        {
            try
            {

                var size = this.WindowSize;
                // An empty size means no saved settings, so the window keeps its default size and
                // placement.
                if (!size.IsEmpty)
                {
                    window.Width = size.Width;
                    window.Height = size.Height;
                    // The window is centred only when it would lie wholly off the virtual screen;
                    // e.g. width 800 and X of -800 or less means no part is visible.
                    if (this.WindowLocation.X <= -size.Width    // prüft, ob das Window vollständig außerhalb des Bereichs liegt
                        || this.WindowLocation.Y <= -size.Height
                        || SystemParameters.VirtualScreenWidth <= this.WindowLocation.X
                        || SystemParameters.VirtualScreenHeight <= this.WindowLocation.Y)
                    {
                        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    }
                    else
                    {
                        // Manual startup location is required, or WPF ignores Left and Top.
                        window.WindowStartupLocation = WindowStartupLocation.Manual;
                        window.Left = this.WindowLocation.X;
                        window.Top = this.WindowLocation.Y;

                    }
                }

            }
            catch
            {
            }


        }

        /// <summary>
        /// Get the settings stored in the specified file
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <returns>Window settings as type: ConfigurableWindowSettings</returns>
        public static ConfigurableWindowSettings Get(string fileName)
        {
            try
            {
                // Missing or unreadable files yield null, so callers must check for null before
                // applying settings.
                return ApplicationData.DeserializeXml(typeof(ConfigurableWindowSettings), fileName) as ConfigurableWindowSettings;
            }
            catch { };
            return null;
        }
        /// <summary>
        /// Pesist the window settings inside an XML file
        /// </summary>
        public void Persist(string fileName)
        {
            try
            {
                // Save errors are swallowed, so the settings may silently not be written.
                ApplicationData.SerializeXml(this, fileName);
            }
            catch { };
        }

        /// <summary>
        /// Closing handlers of the windows that keep their size and place in a settings file of
        /// their own: each saves the closing window's settings to its file.
        /// </summary>
        public static void form_Closing(object sender, CancelEventArgs e) => PersistWindow(sender, "DimensioningWindowSettings.xml");

        public static void formSheathingConfiguration_Closing(object sender, CancelEventArgs e) => PersistWindow(sender, "SheathingConfigutationWindowSettings.xml");

        public static void formCutOpeningConfiguration_Closing(object sender, CancelEventArgs e) => PersistWindow(sender, "MainExportConfigWindowSettings.xml");

        public static void form_ConfigAndInserClosing(object sender, CancelEventArgs e) => PersistWindow(sender, "SmartDetailsWindowSettings.xml");

        private static void PersistWindow(object sender, string fileName)
        {
            if (sender is Window window)
            {
                new ConfigurableWindowSettings
                {
                    WindowSize = new Size(window.Width, window.Height),
                    WindowLocation = new Point(window.Left, window.Top)
                }.Persist(fileName);
            }
        }
    }
}
