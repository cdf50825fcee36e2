// Stand-in for Autodesk.Revit.DB.Events.DocumentClosingEventArgs (Revit API): raised before a document closes.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentClosingEventArgs : EventArgs
    {
        internal DocumentClosingEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }
}
