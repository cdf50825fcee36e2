/*
 * Starts Revit's Transfer Project Standards command against the configured template and then
 * drives its dialog. Open checks that a template path is configured and that the active project
 * has been saved. It then opens the template and reopens the project, so the project is active
 * again while the template stays loaded, posts the command and starts a background thread. A
 * posted command runs only after the current API call returns, so the thread polls this process's
 * windows with TestStack.White. When the item-selection dialog appears, it selects the template in
 * the source list and clicks the button found by its automation id.
 */
using System;
using System.IO;
using Autodesk.Revit.UI;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using System.Threading;
using Ac.Mui;
using System.Linq;
using System.Diagnostics;
using TestStack.White;
using TestStack.White.UIItems;
using TestStack.White.UIItems.WindowItems;
using TestStack.White.UIItems.Finders;
using TestStack.White.UIItems.ListBoxItems;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject
{
    public class OpenTransferProjectStandartsWindow
    {
        /// <summary>
        /// Does nothing for a null application. The project is reopened by its path, so an unsaved
        /// project stops here with a warning.
        /// </summary>
        public static void Open(UIApplication uiApp)
        {
            if (uiApp != null)
            {
                string templatePath = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();
                if (String.IsNullOrWhiteSpace(templatePath) == false)
                {

                    String currentDocPathName = uiApp.ActiveUIDocument.Document.PathName;

                    if (String.IsNullOrWhiteSpace(currentDocPathName))
                    {
                        MessageBoxUtilities.ShowMessage(Localization.GetString("messageProjectFileIsNotSaved"), System.Windows.Forms.MessageBoxIcon.Warning, true);
                        return;
                    }
                    // Reopening the saved project by path makes it active again after opening the
                    // template switched the active document.
                    uiApp.OpenAndActivateDocument(templatePath);
                    uiApp.OpenAndActivateDocument(currentDocPathName);

                    RevitCommandId resetStandart = RevitCommandId.LookupPostableCommandId(PostableCommand.TransferProjectStandards);
                    // If Revit will not accept the post, no watcher thread is started.
                    if (uiApp.CanPostCommand(resetStandart))
                    {
                        uiApp.PostCommand(resetStandart);


                        // The watcher runs off the API thread, so Open returns at once and the
                        // posted command can run.
                        var checkWindows = new Thread(WaitForTransferStandartsWindow);
                        checkWindows.Start();

                    }
                }
                else
                {
                    MessageBoxUtilities.ShowMessage(Localization.GetString("messageNoTemplateDocumentDefined"), System.Windows.Forms.MessageBoxIcon.Warning, true);
                }
            }
        }

        /// <summary>
        /// Every 500 ms, each pass attaches to the current process and checks the top-level windows
        /// and their modal windows for the title "Select Items To Copy". Polling ends once the
        /// dialog is found or the counter reaches 20, about ten seconds. An exception within a pass
        /// is caught and polling continues.
        /// </summary>
        private static void WaitForTransferStandartsWindow()
        {


            try
            {
                int counter = 0;
                bool found = false;
                while (found == false)
                {
                    try
                    {
                        Thread.Sleep(500);

                        Application app = Application.Attach(Process.GetCurrentProcess());
                        Window win = null;
                        foreach (var window in app.GetWindows())
                        {
                            if (window.Title == "Select Items To Copy")
                            {
                                win = window;
                                break;
                            }
                            else
                            {
                                foreach (var w in window.ModalWindows())
                                {
                                    if (w.Title == "Select Items To Copy")
                                    {
                                        win = w;
                                        break;
                                    }
                                }
                            }
                        }

                        if (win != null)
                        {
                            found = true;
                            Button transferStandart = win.Get<Button>(SearchCriteria.ByAutomationId("2222"));

                            ComboBox combo = win.Get<ComboBox>(SearchCriteria.ByAutomationId("2412"));
                            if (combo != null)
                            {
                                string txt = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();
                                string fileName = Path.GetFileName(txt);
                                // The template is matched by file name only; for example, a path
                                // ending in Frame.rte gives Frame.rte. If no entry has exactly
                                // that text, the current choice is kept and the button is still
                                // clicked.
                                if (combo.Items.ToList().Any(x => x.Text == fileName))
                                {
                                    combo.SetValue(fileName);
                                }
                            }
                            transferStandart.Click();
                        }

                        counter++;

                        if (counter >= 20)
                            break;
                    }
                    catch
                    {


                    }
                }
            }
            catch
            {


            }
        }
    }
}
