/*
 * Window for importing types that answers the standard Help command by opening a help link. The
 * command can always run, and running it gets a URL from ConfigAppDomain.GetHelpUrl with an empty
 * argument and passes it to HttpLinkLauncher.
 */
using System.Windows;
using System.Windows.Input;
using ZenveFen.Utilities.AppDomainUtils;
using Ac.Gui.Controls;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Logika interakcji dla klasy SmartAssembliesImportTypes.xaml
    /// </summary>
    public partial class SmartAssembliesImportTypes : Window
    {
        public SmartAssembliesImportTypes()
        {
            InitializeComponent();

            // Registered on the window, so Help routed from any element inside it, such as by its
            // default F1 gesture, reaches these handlers.
            var helpCommand = new CommandBinding(ApplicationCommands.Help);
            helpCommand.CanExecute += CanHelpExecute;
            helpCommand.Executed += HelpExecuted;
            CommandBindings.Add(helpCommand);
        }

        private void CanHelpExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var helpLink = ConfigAppDomain.GetHelpUrl("");
            HttpLinkLauncher.OpenLink(helpLink);
        }
    }
}
