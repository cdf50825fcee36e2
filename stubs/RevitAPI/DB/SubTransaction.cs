// Stand-in for Autodesk.Revit.DB.SubTransaction (Revit API): a step within an open transaction that
// can be undone alone; a roll back removes what it added and restores what it deleted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Start records the document's elements and undo-log length; RollBack undoes the log back to
    /// that length, deletes elements not in the record and restores recorded ones no longer valid.
    /// </summary>
    public class SubTransaction : IDisposable
    {
        private readonly Document _document;
        private List<Element> _before;
        private int _undoLogCount;
        private bool _started;
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public SubTransaction(Document document)
        {
            _document = document;
        }

        public TransactionStatus Start()
        {
            if (_document.OpenTransaction == null) throw new InvalidOperationException("A sub-transaction needs an open transaction.");
            _before = _document.Elements.ToList();
            _undoLogCount = _document.UndoLog.Count;
            _started = true;
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            EnsureStarted();
            _started = false;
            return _status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            EnsureStarted();
            _document.UndoTo(_undoLogCount);
            foreach (Element element in _document.Elements.Except(_before).ToList()) _document.Delete(element.Id);
            foreach (Element element in _before.Where(e => !e.IsValidObject)) _document.Restore(element);
            _started = false;
            return _status = TransactionStatus.RolledBack;
        }

        public TransactionStatus GetStatus() => _status;

        public void Dispose()
        {
            if (_started) RollBack();
        }

        private void EnsureStarted()
        {
            if (!_started) throw new InvalidOperationException("The sub-transaction has not been started.");
        }
    }
}
