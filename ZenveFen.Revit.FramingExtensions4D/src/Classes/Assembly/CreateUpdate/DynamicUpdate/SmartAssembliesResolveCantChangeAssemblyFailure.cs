/*
 * Defines the failure id that the assembly updater posts to reject an assembly type change, and
 * two ways of handling it: an IFailuresProcessor for a transaction and a FailuresProcessing event
 * handler. Both look for that id, delete the warning and ask for a rollback; otherwise they let
 * processing continue. CreateFailureDefinition registers the id and must run before the failure
 * can be posted.
 */
using System;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate
{
    /// <summary>
    /// IFailuresProcessor that rolls back the transaction when a prohibited assembly type change is posted.
    /// </summary>
    public class SmartAssembliesResolveCantChangeAssemblyFailure : IFailuresProcessor
    {
        /// <summary>
        /// Fixed GUID shared by the updater's PostFailure and both handlers.
        /// </summary>
        public static FailureDefinitionId UpdaterCancelFailureId = new FailureDefinitionId(new Guid("7255332D-16FB-4432-B7BD-36A4240F0151"));

        public static void CreateFailureDefinition()
        {
            // Exceptions from defining the failure, such as a repeated call, are swallowed.
            try
            {
                var mySpecialDuplicateValue = FailureDefinition.CreateFailureDefinition(
                    UpdaterCancelFailureId, FailureSeverity.Warning, "Smart Assemblies. Changing assembly type is prohibited.");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stops at the first matching message: deletes it and returns a rollback; if nothing
        /// matches, or an exception occurs, returns Continue.
        /// </summary>
        public FailureProcessingResult ProcessFailures(FailuresAccessor failuresAccessor)
        {
            try
            {
                foreach (FailureMessageAccessor msg in failuresAccessor.GetFailureMessages())
                {
                    if (msg.GetFailureDefinitionId() == UpdaterCancelFailureId)
                    {
                        failuresAccessor.DeleteWarning(msg);
                        return FailureProcessingResult.ProceedWithRollBack;
                    }
                }
            }
            catch
            {
            }
            return FailureProcessingResult.Continue;
        }

        public void Dismiss(Document document)
        {
            return;
        }
    }

    public static class SmartAssembliesDisallowAssemblyChangeFailureEvent
    {
        /// <summary>
        /// The first matching message is deleted and the pending transaction is rolled back, with
        /// clear-after-rollback set so no failure is left to show the user.
        /// </summary>
        public static void CheckWarnings(object sender, Autodesk.Revit.DB.Events.FailuresProcessingEventArgs e)
        {
            FailuresAccessor failuresAccessor = e.GetFailuresAccessor();
            var messages = failuresAccessor.GetFailureMessages();

            foreach(var msg in messages)
            {
                if (msg.GetFailureDefinitionId() == SmartAssembliesResolveCantChangeAssemblyFailure.UpdaterCancelFailureId)
                {
                    var res = failuresAccessor.CanRollBackPendingTransaction();
                    failuresAccessor.DeleteWarning(msg);
                    failuresAccessor.GetFailureHandlingOptions().SetClearAfterRollback(true);
                    e.SetProcessingResult(FailureProcessingResult.ProceedWithRollBack);
                    // The handling options are applied back to the accessor through
                    // SetFailureHandlingOptions.
                    var failureHandlingOptions = failuresAccessor.GetFailureHandlingOptions();
                    failureHandlingOptions.SetClearAfterRollback(true);
                    failuresAccessor.SetFailureHandlingOptions(failureHandlingOptions);
                    return;
                }
            }

            // No rejection failure was posted, so processing continues normally.
            e.SetProcessingResult(FailureProcessingResult.Continue);
        }
    }
}
