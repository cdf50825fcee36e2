/*
 * Shows one modeless WindowShowAssemblies window inside Revit and runs queued actions from Revit's
 * Idling event. ShowFloatingMenu builds the window, passes EnqueueTask to TaskExecutor and
 * subscribes to Idling, view and document events. While the window is open, each Idling call shows
 * the window if it is hidden and runs at most one queued action. After the window closes, the next
 * Idling call runs every remaining action, clears fSA and unsubscribes the Revit handlers. The
 * queue, the window list and fSA are static and shared by every instance, while Closed and
 * CanShowForm belong to each instance.
 */
using System;
using ZenveFen.Common.Excecutors.AppDomainBasedStatic;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using ZenveFen.CommonControls.Models.Commands;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.Events;
using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection
{
    public class MainAndCopiesShowManager
    {
        /// <summary>
        /// Icon given to each window this instance creates; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        private readonly BitmapImage _icon;

        /// <summary>
        /// Closed windows may stay in this list, which is why IsWindowAlreadyOpened also checks
        /// IsVisible.
        /// </summary>
        public static List<Window> ActiveWindows = new List<Window>(); // support for non modal windows

        /// <summary>
        /// The same value goes to TaskExecutor and to the window, so both are tied to one name.
        /// </summary>
        public static string ModelessDomainName = "9276CF2A-7A02-4B05-AA72-7362A36BFEFE";
        
        /// <summary>
        /// Handlers check it for null because Idling clears it after a close while other events may
        /// still arrive.
        /// </summary>
        public static WindowShowAssemblies fSA;

        /// <summary>
        /// Every access in this class locks on this queue object.
        /// </summary>
        private static Queue<Action> _tasks = new Queue<Action>();

        public static Queue<Action> Tasks { get { return _tasks; } set { _tasks = value; } }

        /// <summary>
        /// Starts true so the first ShowFloatingMenu call can create a window; it becomes false on
        /// creation and true again when the window raises Closed.
        /// </summary>
        protected bool Closed = true;

        /// <summary>
        /// Idling shows the window only while this is true.
        /// </summary>
        protected bool CanShowForm = false;

        /// <summary>
        /// The lock lets other threads add actions while ProceedTasks may be dequeuing.
        /// </summary>
        public static void EnqueueTask(Action task)
        {
            lock (_tasks)
            {
                _tasks.Enqueue(task);
            }
        }

        public MainAndCopiesShowManager()
        {

        }

        public MainAndCopiesShowManager(BitmapImage icon)
        {
            _icon = icon;
        }

        /// <summary>
        /// Returns true only for a listed window whose Title equals the caption exactly and which
        /// is visible; a hidden match, no match or any exception gives false.
        /// </summary>
        public bool IsWindowAlreadyOpened(string caption)
        {
            try
            {
                // The x?.Title check tolerates null entries in the list.
                var window = MainAndCopiesShowManager.ActiveWindows?.Find(x => x?.Title == caption);
                if (window != null)
                {
                    if (window.IsVisible)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Creates the window only if this instance has none open and no visible window uses the
        /// caption; the window is shown later by revitApp_Idling, not here.
        /// </summary>
        public void ShowFloatingMenu(Autodesk.Revit.UI.UIApplication uiApp, ActionCommandProvider commandProvider, string caption, double width = 350)
        {
            
            try
            {
                if (Closed)
                {
                    if (!IsWindowAlreadyOpened(caption))
                    {

                        // EnqueueTask is the callback passed here; the queue it fills is emptied
                        // only from revitApp_Idling.
                        TaskExecutor.SetModellesTaskExecutor(MainAndCopiesShowManager.EnqueueTask, MainAndCopiesShowManager.ModelessDomainName);

                        fSA = new WindowShowAssemblies(uiApp, commandProvider, _icon);
                        // On Windows, "Main\r\nCopies" becomes "Main Copies".
                        fSA.Title = caption.Replace(Environment.NewLine, " ");
                        fSA.ModelessDomainName = MainAndCopiesShowManager.ModelessDomainName;
                        fSA.Closed += fSA_Closed;
                        fSA.Width = width;
                        // Each opening adds one subscription to each event, and the Closed branch
                        // of revitApp_Idling removes them.
                        uiApp.Idling += revitApp_Idling;
                        uiApp.ViewActivated += revitApp_ViewActivated;
                        uiApp.ViewActivating += revitApp_ViewActivating;

                        uiApp.Application.DocumentClosing += Application_DocumentClosing;
                        uiApp.Application.DocumentClosed += Application_DocumentClosed;

                        // Closed must be false before the next Idling call, or that call would
                        // tear down instead of showing the window.
                        Closed = false;
                        CanShowForm = true;

                        var obj = new ZenveFen.Common.UI.ModlessWindowDocumentChangingHelper(fSA, uiApp);

                        MainAndCopiesShowManager.ActiveWindows.Add(fSA);
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        private void fSA_Closed(object sender, EventArgs e)
        {
            Closed = true;
        }

        /// <summary>
        /// When Closed is true, this runs all queued actions, drops fSA and unsubscribes; otherwise
        /// it shows the window if needed and runs one action, spreading queued work over idle
        /// calls.
        /// </summary>
        protected void revitApp_Idling(object sender, IdlingEventArgs e)
        {
            if (Closed)
            {
                var uiApp = (Autodesk.Revit.UI.UIApplication)sender;
                // The drain comes before unsubscribing, so actions queued before the close still
                // run once.
                ProceedTasks(true);

                fSA = null;
                uiApp.Idling -= revitApp_Idling;
                uiApp.ViewActivated -= revitApp_ViewActivated;
                uiApp.ViewActivating -= revitApp_ViewActivating;
                uiApp.Application.DocumentClosing -= Application_DocumentClosing;
                uiApp.Application.DocumentClosed -= Application_DocumentClosed;
            }
            else
            {
                if (fSA != null)
                {
                    if (CanShowForm)
                    {
                        // Shows the window the first time and again whenever it has been hidden,
                        // with SetOwner called before each Show.
                        if (fSA.Visibility == Visibility.Collapsed || fSA.Visibility == Visibility.Hidden)
                        {
                            ZenveFen.Common.UI.RevitOwnerWindowHandler.SetOwner(fSA);
                            fSA.Show();
                        }
                    }

                    ProceedTasks();

                }
            }
        }

        /// <summary>
        /// The lock stays held while an action runs. A thrown exception ends the loop, leaves the
        /// rest queued and is swallowed. Monitor locks are reentrant, so an action that calls
        /// EnqueueTask on the same thread does not block; with runAll, that new action runs in the
        /// same drain.
        /// </summary>
        private void ProceedTasks(bool runAll = false)
        {
            try
            {
                if (runAll)
                {
                    lock (_tasks)
                    {
                        while (_tasks.Count > 0)
                        {
                            var task = _tasks.Dequeue();
                            task();
                        }
                    }
                }
                else
                {
                    lock (_tasks)
                    {
                        if (_tasks.Count > 0)
                        {
                            var task = _tasks.Dequeue();
                            task();
                        }

                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Runs before a view switch; when the two views belong to different documents, the window
        /// is told its document is about to change, and if reading the views throws, the window is
        /// closed.
        /// </summary>
        private void revitApp_ViewActivating(object sender, ViewActivatingEventArgs e)
        {   
            try
            {
                var element1 = e.NewActiveView;
                var element2 = e.CurrentActiveView;

                if (element1 != null && element2 != null)
                {
                    // The documents are compared only by their GetHashCode values.
                    if (element1.Document.GetHashCode() != element2.Document.GetHashCode())
                    {
                        try
                        {
                            if (fSA != null)
                            {
                               fSA.DocumentIsAboutToChange(true); 
                            }
                        }
                        catch
                        {
                        }

                    }
                }

            }
            catch
            {
               
                try
                {
                    if (fSA != null)
                    {
                        fSA.Close();
                    }
                }
                catch
                {
                   
                }   
            }
        }

        /// <summary>
        /// After a switch between documents the window is closed, following the notice sent from
        /// revitApp_ViewActivating.
        /// </summary>
        private void revitApp_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            try
            {
                var element1 = e.PreviousActiveView;
                var element2 = e.CurrentActiveView;

                if (element1 != null && element2 != null)
                {
                    if (element1.Document.GetHashCode() != element2.Document.GetHashCode())
                    {
                        try
                        {
                            if (fSA != null)
                            {
                                fSA.Close();
                            }
                        }
                        catch
                        {
                        }

                    }
                }

            }
            catch
            {
                try
                {
                    if (fSA != null)
                    {
                        fSA.Close();
                    }
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Notifies the window before closing it, in the same order used for document switches.
        /// </summary>
        private void Application_DocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            try
            {
                if (fSA != null)
                {
                    fSA.DocumentIsAboutToChange(true);
                    fSA.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A second hook after the document has closed, closing fSA if it is still set.
        /// </summary>
        private void Application_DocumentClosed(object sender, DocumentClosedEventArgs e)
        {
            try
            {
                if (fSA != null)
                {
                    fSA.Close();
                }
            }
            catch
            {
            }
        }

    }
}
