/*
 * Entry points for template projects: a dialog for setting template file paths, a launcher for the
 * standards transfer and a loader that copies standards from the template into a document. The
 * dialog's Import command saves the settings and then starts the transfer. Each method catches its
 * own exceptions and returns Succeeded whatever happens.
 */
using System;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject
{
    public class TemplateProjectLocationService
    {


        public static Result TempalteFilesPathConfiguration(UIApplication uiApp, string formTitle)
        {
            try
            {
                ConfigureFilePaths configureFilePaths = new ConfigureFilePaths(AppDomainUtils.ConfigAppDomain.GetHelpUrl(""));
                configureFilePaths.Icon = new BitmapImage(new Uri(@"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Classes/Assembly/TemplateProject/Resources/FileLocation_16x16.png", UriKind.RelativeOrAbsolute));

                var config = ConfigureRevitTemplateFilesConfig.GetSettings();
                // The settings are persisted before the transfer starts; the transfer looks the
                // template path up again through ConfigureRevitTemplateFilesConfig rather than
                // taking it from this dialog.
                config.Import = new RelayCommandWithRS(
                   param =>
                   {

                       config.Persist();
                       TransferProjectStandarts(uiApp);
                   },
                   param => true);

                configureFilePaths.DataContext = config;
                configureFilePaths.Title = formTitle;
                // ShowDialog blocks until the dialog closes, so Succeeded is returned only after
                // that.
                configureFilePaths.ShowDialog();
            }
            catch
            {
    
            }
            return Result.Succeeded;
        }

        public static Result TransferProjectStandarts(UIApplication uiApp, bool checkIfFramingBeamsArePressent = true)
        {
            try
            {
                OpenTransferProjectStandartsWindow.Open(uiApp);
            }
            catch
            {
            }
            return Result.Succeeded;
        }


        /// <summary>
        /// Copying is handed to CopyStandartsFromTemplate with the given progress title; failures
        /// are caught and still reported as Succeeded.
        /// </summary>
        public static Result LoadAnnotationSymbols(Document doc, string progressTitle, bool checkIfFramingBeamsArePressent = true)
        {
            try
            {
                CopyStandartsFromTemplate standartCopy = new CopyStandartsFromTemplate();
                standartCopy.CopyStandart(doc, progressTitle);

            }
            catch
            {
    
            }
            return Result.Succeeded;
        }

    }
}
