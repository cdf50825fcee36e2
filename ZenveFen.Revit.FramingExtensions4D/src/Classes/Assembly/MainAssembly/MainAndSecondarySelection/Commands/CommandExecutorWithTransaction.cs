/*
 * Runs a caller-supplied callback against a UI document inside a transaction opened on that
 * document, named with the component display name from the app-domain config. The callback's
 * Result decides the outcome: only Succeeded commits, and any other result or an exception from
 * the callback rolls back.
 */
using System;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection.Commands
{
    public class CommandExecutorWithTransaction
    {
        private UIDocument _uiDoc;
        private readonly Func<UIDocument, Result> _callback;

        public CommandExecutorWithTransaction(Func<UIDocument, Result> callback)
        {
            _callback = callback;
        }

        public void Execute(UIDocument uiDoc)
        {
            try
            {
                var transaction = TransactionUtilities.Start(uiDoc.Document, AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());
                // Starts as Cancelled so that if the callback throws, the finally block still sees
                // a non-success value and rolls back.
                var iResult = Result.Cancelled;
                try
                {
                    iResult = _callback(uiDoc);
                }
                finally
                {
                    // Commit and rollback failures are swallowed here, and the outer catch absorbs
                    // failures from starting the transaction or from the callback, so Execute
                    // never throws to its caller.
                    try
                    {
                        if (iResult == Result.Succeeded)
                        {
                            TransactionUtilities.Commit(transaction);
                        }
                        else
                        {
                            TransactionUtilities.RollBack(transaction);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }
    }
}
