// Stand-in for Autodesk.Revit.UI.Events.ViewActivatingEventArgs (Revit API): raised before another view becomes active.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatingEventArgs : EventArgs
    {
        internal ViewActivatingEventArgs(View currentActiveView, View newActiveView)
        {
            CurrentActiveView = currentActiveView;
            NewActiveView = newActiveView;
        }

        public View CurrentActiveView { get; }

        public View NewActiveView { get; }
    }
}
