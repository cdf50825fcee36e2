using System;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace ZenveFen.Common.UI
{
    /// <summary>
    /// Keeps a modeless window with the document it was opened for: the window hides while a view
    /// of another document is active, shows again when one of its document is, and closes when its
    /// document closes. It lets go of the application's events when the window closes.
    /// </summary>
    public class ModlessWindowDocumentChangingHelper
    {
        private readonly Window _window;
        private readonly UIApplication _uiApp;
        private readonly Document _document;

        public ModlessWindowDocumentChangingHelper(Window window, UIApplication uiApp)
        {
            _window = window;
            _uiApp = uiApp;
            _document = uiApp.ActiveUIDocument?.Document;
            uiApp.ViewActivated += OnViewActivated;
            uiApp.Application.DocumentClosing += OnDocumentClosing;
            window.Closed += OnWindowClosed;
        }

        private void OnViewActivated(object sender, ViewActivatedEventArgs e)
        {
            var document = e.CurrentActiveView?.Document;
            if (document == null || _document == null)
            {
                return;
            }
            if (document.Equals(_document))
            {
                _window.Show();
            }
            else
            {
                _window.Hide();
            }
        }

        private void OnDocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            if (_document != null && _document.Equals(e.Document))
            {
                _window.Close();
            }
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            _uiApp.ViewActivated -= OnViewActivated;
            _uiApp.Application.DocumentClosing -= OnDocumentClosing;
            _window.Closed -= OnWindowClosed;
        }
    }
}
