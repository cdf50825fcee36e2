// Stand-in for Autodesk.Revit.DB.Transaction (Revit API): start, commit and roll back of the
// elements that a document gains or loses.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Records the elements added and deleted, the parameter changes and the posted failures while
    /// it is the document's open transaction; Commit runs updaters and then failure handling, which
    /// can turn it into a roll back, and Close clears all of it.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private readonly List<Element> _added = new List<Element>();
        private readonly List<Element> _deleted = new List<Element>();
        private readonly List<FailureMessageAccessor> _postedFailures = new List<FailureMessageAccessor>();
        private readonly List<KeyValuePair<Element, ElementId>> _changedParameters = new List<KeyValuePair<Element, ElementId>>();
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

        /// <summary>As in Revit, a transaction starts with a name only, and one at a time.</summary>
        public TransactionStatus Start()
        {
            if (string.IsNullOrEmpty(Name)) throw new System.InvalidOperationException("The transaction does not have a valid name assigned.");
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
            // Updaters get only the added elements and changed parameters; elements deleted in
            // this transaction are not passed on, whereas Revit's updaters can also be told of
            // deletions.
            UpdaterRegistry.RunTriggered(_document, _added.ToArray(), _changedParameters.ToArray());
            if (ProcessFailures() == FailureProcessingResult.ProceedWithRollBack) return RollBack();
            if (_document.OpenGroups.Count > 0)
            {
                // the group that is open can undo what this transaction did
                var undoLog = new List<Action>(_document.UndoLog);
                var added = new List<Element>(_added);
                var deleted = new List<Element>(_deleted);
                _document.OpenGroups[_document.OpenGroups.Count - 1].RecordCommitted(() =>
                {
                    for (int i = undoLog.Count - 1; i >= 0; i--) undoLog[i]();
                    foreach (var element in added) _document.Remove(element);
                    foreach (var element in deleted) _document.Restore(element);
                });
            }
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

        internal void RecordFailure(FailureMessageAccessor failure) => _postedFailures.Add(failure);

        /// <summary>
        /// Stand-in: the failures posted go to the transaction's failures preprocessor, then to the
        /// session's FailuresProcessing handlers; either can have the transaction rolled back.
        /// </summary>
        private FailureProcessingResult ProcessFailures()
        {
            if (_postedFailures.Count == 0) return FailureProcessingResult.Continue;
            var accessor = new FailuresAccessor(Name, _postedFailures);
            accessor.SetFailureHandlingOptions(_failureHandlingOptions);
            FailureProcessingResult result = _failureHandlingOptions.FailuresPreprocessor?.PreprocessFailures(accessor) ?? FailureProcessingResult.Continue;
            if (result != FailureProcessingResult.ProceedWithRollBack)
                result = _document.Application.RaiseFailuresProcessing(accessor);
            _postedFailures.Clear();
            return result;
        }

        internal void RecordParameterChanged(Element element, ElementId parameterId) =>
            _changedParameters.Add(new KeyValuePair<Element, ElementId>(element, parameterId));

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
            _changedParameters.Clear();
            _postedFailures.Clear();
        }
    }
}
