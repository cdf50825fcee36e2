// Stand-in for Autodesk.Revit.DB.Events.DocumentClosedEventArgs (Revit API): raised once a document closed;
// the document is gone, only its id is left.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentClosedEventArgs : EventArgs
    {
        internal DocumentClosedEventArgs(int documentId)
        {
            DocumentId = documentId;
        }

        public int DocumentId { get; }
    }
}
