using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.InsertElements
{
    /// <summary>
    /// The transaction that a framing command runs in, shared by the steps of the command: a step
    /// commits what it made (so the next step works on committed geometry) and the transaction
    /// goes on with the same failure options.
    /// </summary>
    public static class GlobalTransaction
    {
        public static Transaction Transaction { get; set; }

        /// <summary>
        /// The failure options given to the transaction each time it starts.
        /// </summary>
        public static FailureHandlingOptions FailOpt { get; set; }

        /// <summary>
        /// When true, CommitTransactionWallPlus leaves the transaction open instead of committing.
        /// </summary>
        public static bool OPTIMIZATION_DISABLE_COMMIT { get; set; }

        /// <summary>
        /// Starts the transaction unless it has already started.
        /// </summary>
        public static void StartTransaction()
        {
            if (Transaction == null || Transaction.HasStarted())
                return;

            Transaction.Start();
            if (FailOpt != null)
                Transaction.SetFailureHandlingOptions(FailOpt);
        }

        /// <summary>
        /// Commits the transaction if it has started, and starts it again.
        /// </summary>
        public static void CommitTransaction()
        {
            CommitOnlyTransaction();
            StartTransaction();
        }

        /// <summary>
        /// Commits the transaction if it has started, and starts it again; with
        /// OPTIMIZATION_DISABLE_COMMIT it stays open as it is.
        /// </summary>
        public static void CommitTransactionWallPlus()
        {
            if (OPTIMIZATION_DISABLE_COMMIT)
                return;

            CommitTransaction();
        }

        /// <summary>
        /// Commits the transaction if it has started, and leaves it closed (e.g. so that a
        /// transaction group can start).
        /// </summary>
        public static void CommitOnlyTransaction()
        {
            if (Transaction != null && Transaction.HasStarted())
                Transaction.Commit();
        }
    }
}
