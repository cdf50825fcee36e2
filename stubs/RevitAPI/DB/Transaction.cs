// Stand-in for Autodesk.Revit.DB.Transaction (Revit API): start, commit and roll back of the
// elements that a document gains or loses.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private readonly List<Element> _added = new List<Element>();
        private readonly List<Element> _deleted = new List<Element>();
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public Transaction(Document document) : this(document, string.Empty) { }

        public Transaction(Document document, string name)
        {
            _document = document;
            Name = name;
        }

        public string Name { get; set; }

        public TransactionStatus GetStatus() => _status;

        private FailureHandlingOptions _failureHandlingOptions = new FailureHandlingOptions();

        public FailureHandlingOptions GetFailureHandlingOptions() => _failureHandlingOptions;

        public void SetFailureHandlingOptions(FailureHandlingOptions options)
        {
            _failureHandlingOptions = options;
        }

        public bool HasStarted() => _status == TransactionStatus.Started;

        public TransactionStatus Start()
        {
            if (_document.OpenTransaction != null)
            {
                throw new System.InvalidOperationException("A transaction is already open in the document.");
            }
            _document.OpenTransaction = this;
            _status = TransactionStatus.Started;
            return _status;
        }

        public TransactionStatus Start(string name)
        {
            Name = name;
            return Start();
        }

        public TransactionStatus Commit()
        {
            EnsureStarted();
            Close(TransactionStatus.Committed);
            return _status;
        }

        public TransactionStatus RollBack()
        {
            EnsureStarted();
            _document.UndoTo(0);
            foreach (var element in _added) _document.Remove(element);
            foreach (var element in _deleted) _document.Restore(element);
            Close(TransactionStatus.RolledBack);
            return _status;
        }

        public void Dispose()
        {
            if (_status == TransactionStatus.Started)
            {
                RollBack();
            }
        }

        internal void RecordAdded(Element element) => _added.Add(element);

        internal void RecordDeleted(Element element)
        {
            if (!_added.Remove(element)) _deleted.Add(element);
        }

        private void EnsureStarted()
        {
            if (_status != TransactionStatus.Started)
            {
                throw new System.InvalidOperationException("The transaction has not been started.");
            }
        }

        private void Close(TransactionStatus status)
        {
            _document.UndoLog.Clear();
            _status = status;
            _document.OpenTransaction = null;
            _added.Clear();
            _deleted.Clear();
        }
    }
}
