/*
 * Code-behind for the CNC export settings dialog. The constructor restores the window position,
 * binds the Help command and loads saved settings as the DataContext, with a document holder for
 * the current application attached. OK validates the numeric inputs and requires a saved project
 * before it saves the config and closes with DialogResult true. The position and size are kept in
 * static fields, so they carry over to the next dialog opened in the same process.
 */
using System;
using System.Windows.Input;
using Autodesk.Revit.UI;
using Ac.Gui.Controls;
using ZenveFen.ElementExtentions;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.Forms
{
    /// <summary>
    /// Interaction logic for WPFCNCExportSettings.xaml
    /// </summary>
    public partial class WPFCNCExportSettings
    {
        // ReSharper disable InconsistentNaming
        public String LibraryLocation = String.Empty;
        public String HelpURl = "http://www.vendor.example/tools/";

        // ReSharper restore InconsistentNaming
        public static double height = 385;
        /// <summary>
        /// Position and size live in static fields, shared by every instance; SavePosition writes
        /// all four, but SetPosition restores only Left and Top.
        /// </summary>
        public static double width = 530;
        private static double locationX = 100;
        private static double locationY = 100;
        public WPFCNCExportSettings(UIApplication uiApp)
        {
            InitializeComponent();
            // Runs after InitializeComponent so the remembered position overrides the one loaded
            // from XAML.
            SetPosition();

            //Help
            var helpBinding = new CommandBinding(ApplicationCommands.Help);
            helpBinding.CanExecute += CanHelpExecute;
            helpBinding.Executed += HelpExecuted;
            CommandBindings.Add(helpBinding);

            // DocHolder is set before the object becomes the DataContext, and the OK handler
            // returns without doing anything if it is null.
            var res = CNCExportSettings.OpenConfig();
            res.DocHolder = new DocumentContainer(uiApp);
            DataContext = res;
        }

        #region Help
        private void CanHelpExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            HttpLinkLauncher.OpenLink(HelpURl);
        }
        #endregion

        private void buttonOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!(DataContext is CNCExportSettings)) return;
            var context = (CNCExportSettings)DataContext;
            if (context.DocHolder == null) return;
            // Rejects zero or negative stock length and blade width; e.Handled stays false and the
            // dialog remains open.
            if (context.LogLenght <= 0 || context.SawBladeWidth <= 0)
            {
                System.Windows.MessageBox.Show(Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue"), Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                e.Handled = false;
                return;
            }

            // The stock must be strictly longer than the blade, so LogLenght 100 with
            // SawBladeWidth 100 is rejected.
            if (context.LogLenght <= context.SawBladeWidth)
            {
                System.Windows.MessageBox.Show(Ac.Mui.Localization.GetString("messageSawBladeThicknessLargenThanStock"),Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                e.Handled = false;
                return;
            }
            // An empty or whitespace PathName means the project has never been saved, so the
            // export cannot continue.
            if (String.IsNullOrWhiteSpace(context.DocHolder.CurrentProjectDocument.PathName))
            {
                System.Windows.MessageBox.Show(Ac.Mui.Localization.GetString("messagePleaseSaveCurrentProjectFileAndCallFunctionAgain"), Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }
            // Keeps the two sort flags exclusive: SortByWall true gives SortByPack false before
            // the config is written.
            context.SortByPack = !context.SortByWall;
            context.SaveConfig();
            
            ZenveFen.Revit.Extentions.Utilities.ProgressUtilities.Hide(true);
            // Setting DialogResult already closes a modally shown window.
            DialogResult = true;
            
            Close();
        }

        private void buttonCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void SavePosition()
        {
            locationX = Left;
            locationY = Top;
            height = Height;
            width = Width;
        }

        private void SetPosition()
        {
            Top = locationY;
            Left = locationX;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SavePosition();
        }
    }
}
