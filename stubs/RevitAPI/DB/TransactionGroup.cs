// Stand-in for Autodesk.Revit.DB.TransactionGroup (Revit API): groups the transactions committed while
// it is open, so that they are kept together (Commit, Assimilate) or undone together (RollBack).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class TransactionGroup : IDisposable
    {
        private readonly Document _document;
        private readonly List<Action> _undoCommitted = new List<Action>();
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document) : this(document, string.Empty) { }

        public TransactionGroup(Document document, string name)
        {
            _document = document;
            Name = name;
        }

        public string Name { get; set; }

        public TransactionStatus GetStatus() => _status;

        public bool HasStarted() => _status == TransactionStatus.Started;

        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;

        /// <summary>As in Revit, a group can't start while a transaction is open in the document.</summary>
        public TransactionStatus Start()
        {
            if (_status == TransactionStatus.Started)
                throw new System.InvalidOperationException("The transaction group has started already.");
            if (_document.OpenTransaction != null)
                throw new System.InvalidOperationException("A transaction is open in the document.");
            _document.OpenGroups.Add(this);
            _status = TransactionStatus.Started;
            return _status;
        }

        public TransactionStatus Start(string name)
        {
            Name = name;
            return Start();
        }

        /// <summary>Keeps the transactions committed in the group.</summary>
        public TransactionStatus Commit() => Close(TransactionStatus.Committed, false);

        /// <summary>Keeps the transactions committed in the group, merged into one.</summary>
        public TransactionStatus Assimilate() => Close(TransactionStatus.Committed, false);

        /// <summary>Undoes every transaction committed in the group, the latest first.</summary>
        public TransactionStatus RollBack() => Close(TransactionStatus.RolledBack, true);

        public void Dispose()
        {
            if (_status == TransactionStatus.Started) RollBack();
        }

        /// <summary>Stand-in: a transaction committed inside the group hands it how to undo it.</summary>
        internal void RecordCommitted(Action undo) => _undoCommitted.Add(undo);

        private TransactionStatus Close(TransactionStatus status, bool undo)
        {
            if (_status != TransactionStatus.Started)
                throw new System.InvalidOperationException("The transaction group has not been started.");
            if (_document.OpenTransaction != null)
                throw new System.InvalidOperationException("A transaction is still open in the group.");
            if (_document.OpenGroups[_document.OpenGroups.Count - 1] != this)
                throw new System.InvalidOperationException("A group started inside this one is still open.");
            _document.OpenGroups.RemoveAt(_document.OpenGroups.Count - 1);
            if (undo)
            {
                for (int i = _undoCommitted.Count - 1; i >= 0; i--) _undoCommitted[i]();
            }
            else if (_document.OpenGroups.Count > 0)
            {
                // a group inside another one: its transactions belong to the outer group now
                var committed = new List<Action>(_undoCommitted);
                _document.OpenGroups[_document.OpenGroups.Count - 1].RecordCommitted(() =>
                {
                    for (int i = committed.Count - 1; i >= 0; i--) committed[i]();
                });
            }
            _undoCommitted.Clear();
            _status = status;
            return _status;
        }
    }
}
