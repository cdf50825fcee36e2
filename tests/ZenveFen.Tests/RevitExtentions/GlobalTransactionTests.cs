using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.Extentions.InsertElements;

namespace ZenveFen.Tests.RevitExtentions
{
    public class GlobalTransactionTests
    {
        [Fact]
        public void CommitTransactionWallPlus_KeepsWhatWasMadeAndGoesOn_UnlessCommitIsDisabled()
        {
            var doc = new Document();
            var options = new FailureHandlingOptions();
            GlobalTransaction.Transaction = new Transaction(doc, "Frame");
            GlobalTransaction.FailOpt = options;
            try
            {
                GlobalTransaction.StartTransaction();
                var kept = new Element();
                doc.AddElement(kept);
                GlobalTransaction.CommitTransactionWallPlus();

                Assert.True(GlobalTransaction.Transaction.HasStarted());
                Assert.Same(options, GlobalTransaction.Transaction.GetFailureHandlingOptions());

                GlobalTransaction.OPTIMIZATION_DISABLE_COMMIT = true;
                var dropped = new Element();
                doc.AddElement(dropped);
                GlobalTransaction.CommitTransactionWallPlus();
                GlobalTransaction.Transaction.RollBack();

                Assert.Same(kept, doc.GetElement(kept.Id));
                Assert.Null(doc.GetElement(dropped.Id));
            }
            finally
            {
                GlobalTransaction.OPTIMIZATION_DISABLE_COMMIT = false;
                GlobalTransaction.Transaction = null;
                GlobalTransaction.FailOpt = null;
            }
        }
    }
}
