// Stand-in for Autodesk.Revit.ApplicationServices.Application (Revit API): the running Revit, without its user interface.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        private readonly List<Document> _documents = new List<Document>();

        /// <summary>The creation methods of the session, for geometry that no document holds.</summary>
        public Autodesk.Revit.Creation.Application Create { get; } = new Autodesk.Revit.Creation.Application();

        /// <summary>The shared parameters file that the session reads; empty until one is set.</summary>
        public string SharedParametersFilename { get; set; } = string.Empty;

        /// <summary>The shortest curve that Revit makes, in feet (1/32 inch and a little more).</summary>
        public double ShortCurveTolerance => Line.ShortCurveTolerance;

        /// <summary>The name of the user signed in to Revit.</summary>
        public string Username { get; set; } = Environment.UserName;

        /// <summary>The product name and version, as Revit gives it.</summary>
        public string VersionName { get; set; } = "Autodesk Revit 2018";

        public string VersionNumber { get; set; } = "2018";

        /// <summary>The add-in whose code runs now; the host sets it before it calls the add-in.</summary>
        public AddInId ActiveAddInId { get; set; }

        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;

        public event EventHandler<DocumentClosedEventArgs> DocumentClosed;

        public event EventHandler<FailuresProcessingEventArgs> FailuresProcessing;

        /// <summary>Stand-in: the handlers of FailuresProcessing tell how a transaction that posted failures goes on.</summary>
        internal FailureProcessingResult RaiseFailuresProcessing(FailuresAccessor accessor)
        {
            var args = new FailuresProcessingEventArgs(accessor);
            FailuresProcessing?.Invoke(this, args);
            return args.ProcessingResult;
        }

        private Dictionary<string, string> _libraryPaths = new Dictionary<string, string>();

        /// <summary>A copy of the library paths (display name to folder); changes take effect only through SetLibraryPaths.</summary>
        public IDictionary<string, string> GetLibraryPaths() => new Dictionary<string, string>(_libraryPaths);

        public void SetLibraryPaths(IDictionary<string, string> paths)
        {
            _libraryPaths = new Dictionary<string, string>(paths);
        }

        /// <summary>Stand-in: the documents open in the session.</summary>
        public IList<Document> OpenDocuments => _documents.ToList();

        /// <summary>
        /// The document of the file: the one open already, else (the stand-in reads no file) an empty
        /// document of that path, which is open from then on.
        /// </summary>
        public Document OpenDocumentFile(string fileName)
        {
            Document document = _documents.FirstOrDefault(d => d.PathName == fileName);
            if (document != null) return document;
            document = new Document(Path.GetFileName(fileName), fileName) { Application = this };
            _documents.Add(document);
            return document;
        }

        /// <summary>Stand-in: the session takes the document as one of those it holds open.</summary>
        internal void Opened(Document document)
        {
            if (!_documents.Contains(document)) _documents.Add(document);
        }

        internal void Close(Document document)
        {
            DocumentClosing?.Invoke(this, new DocumentClosingEventArgs(document));
            _documents.Remove(document);
            DocumentClosed?.Invoke(this, new DocumentClosedEventArgs(document.GetHashCode()));
        }
    }
}
