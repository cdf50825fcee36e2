// Stand-in for Autodesk.Revit.UI.Events.ViewActivatedEventArgs (Revit API): raised once another view became active.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : EventArgs
    {
        internal ViewActivatedEventArgs(View previousActiveView, View currentActiveView)
        {
            PreviousActiveView = previousActiveView;
            CurrentActiveView = currentActiveView;
        }

        public View PreviousActiveView { get; }

        public View CurrentActiveView { get; }
    }
}
