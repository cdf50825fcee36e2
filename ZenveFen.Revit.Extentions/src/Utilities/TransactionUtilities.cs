using System;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.Utilities
{
    /// <summary>
    /// Starts, commits and rolls back transactions for callers that hold them only through these
    /// calls; a null transaction is passed over.
    /// </summary>
    public static class TransactionUtilities
    {
        /// <summary>
        /// Starts a transaction of the given name; when a setup is given, the transaction's
        /// failure handling options go through it before the start.
        /// </summary>
        public static Transaction Start(Document doc, string name, Func<FailureHandlingOptions, FailureHandlingOptions> failureHandlingSetup = null)
        {
            var transaction = new Transaction(doc, string.IsNullOrWhiteSpace(name) ? "Transaction" : name);
            if (failureHandlingSetup != null)
            {
                transaction.SetFailureHandlingOptions(failureHandlingSetup(transaction.GetFailureHandlingOptions()));
            }
            transaction.Start();
            return transaction;
        }

        /// <summary>Commits the transaction and starts it again, so that what follows runs in it anew.</summary>
        public static TransactionStatus CommitAndStartAgain(this Transaction transaction)
        {
            var status = transaction.Commit();
            transaction.Start();
            return status;
        }

        /// <summary>Commits the transaction when it is running; returns its status afterwards.</summary>
        public static TransactionStatus Commit(Transaction transaction)
        {
            if (GetStatus(transaction) == TransactionStatus.Started)
            {
                return transaction.Commit();
            }
            return GetStatus(transaction);
        }

        /// <summary>Rolls the transaction back when it is running; returns its status afterwards.</summary>
        public static TransactionStatus RollBack(Transaction transaction)
        {
            if (GetStatus(transaction) == TransactionStatus.Started)
            {
                return transaction.RollBack();
            }
            return GetStatus(transaction);
        }

        /// <summary>The transaction's status; Uninitialized for a null transaction.</summary>
        public static TransactionStatus GetStatus(Transaction transaction)
        {
            return transaction?.GetStatus() ?? TransactionStatus.Uninitialized;
        }
    }
}
