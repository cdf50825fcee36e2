// Stand-in for Autodesk.Revit.UI.UIApplication (Revit API): the running Revit with its user interface.
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        private UIDocument _activeUIDocument;

        public UIApplication(Application application)
        {
            Application = application;
        }

        public Application Application { get; }

        /// <summary>The active document of each session, which every UIApplication of the session shares.</summary>
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Application, UIDocument> SessionActive =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Application, UIDocument>();

        /// <summary>Stand-in: the document open in the active view, as the host set it (here or on another UIApplication of the session).</summary>
        public UIDocument ActiveUIDocument
        {
            get => _activeUIDocument ?? (Application != null && SessionActive.TryGetValue(Application, out UIDocument active) ? active : null);
            set
            {
                _activeUIDocument = value;
                if (value != null) value.Application = this;
                if (Application != null)
                {
                    SessionActive.Remove(Application);
                    if (value != null) SessionActive.Add(Application, value);
                }
            }
        }

        /// <summary>Raised when Revit is idle; the sender is this UIApplication.</summary>
        public event System.EventHandler<Events.IdlingEventArgs> Idling;

        public event EventHandler<ViewActivatingEventArgs> ViewActivating;

        public event EventHandler<ViewActivatedEventArgs> ViewActivated;

        /// <summary>Stand-in: the command posted, which Revit runs once the add-in hands control back.</summary>
        public RevitCommandId PostedCommand { get; private set; }

        /// <summary>One command can wait to run at a time.</summary>
        public bool CanPostCommand(RevitCommandId commandId) => commandId != null && PostedCommand == null;

        public void PostCommand(RevitCommandId commandId)
        {
            if (!CanPostCommand(commandId))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The command can't be posted.");
            PostedCommand = commandId;
        }

        /// <summary>Opens the document of the file (see Application.OpenDocumentFile) and makes its view the active one.</summary>
        public UIDocument OpenAndActivateDocument(string fileName)
        {
            Document document = Application.OpenDocumentFile(fileName);
            UIDocument uiDocument = new UIDocument(document);
            View previous = _activeUIDocument?.ActiveView;
            ViewActivating?.Invoke(this, new ViewActivatingEventArgs(previous, document.ActiveView));
            ActiveUIDocument = uiDocument;
            ViewActivated?.Invoke(this, new ViewActivatedEventArgs(previous, document.ActiveView));
            return uiDocument;
        }

        /// <summary>Stand-in: another view of the document becomes the active one, with the view events raised.</summary>
        internal void ActivateView(UIDocument uiDocument, View view)
        {
            View previous = _activeUIDocument?.ActiveView;
            ViewActivating?.Invoke(this, new ViewActivatingEventArgs(previous, view));
            uiDocument.Document.ActiveView = view;
            ActiveUIDocument = uiDocument;
            ViewActivated?.Invoke(this, new ViewActivatedEventArgs(previous, view));
        }
    }
}
