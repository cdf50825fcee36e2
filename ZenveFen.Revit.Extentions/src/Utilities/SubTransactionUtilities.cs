using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.Utilities
{
    /// <summary>
    /// Starts, commits and rolls back sub-transactions (steps within an open transaction) for
    /// callers that hold them only through these calls; a null sub-transaction is passed over.
    /// </summary>
    public static class SubTransactionUtilities
    {
        /// <summary>
        /// Starts a sub-transaction in the document; null when no transaction is open there to
        /// hold it.
        /// </summary>
        public static SubTransaction Start(this Document doc)
        {
            if (doc == null || !doc.IsModifiable)
            {
                return null;
            }
            var subTransaction = new SubTransaction(doc);
            subTransaction.Start();
            return subTransaction;
        }

        /// <summary>Commits the sub-transaction when it is running; returns its status afterwards.</summary>
        public static TransactionStatus Commit(SubTransaction subTransaction)
        {
            if (GetStatus(subTransaction) == TransactionStatus.Started)
            {
                return subTransaction.Commit();
            }
            return GetStatus(subTransaction);
        }

        /// <summary>Rolls the sub-transaction back when it is running; returns its status afterwards.</summary>
        public static TransactionStatus RollBack(SubTransaction subTransaction)
        {
            if (GetStatus(subTransaction) == TransactionStatus.Started)
            {
                return subTransaction.RollBack();
            }
            return GetStatus(subTransaction);
        }

        private static TransactionStatus GetStatus(SubTransaction subTransaction)
        {
            return subTransaction?.GetStatus() ?? TransactionStatus.Uninitialized;
        }
    }
}
