/*
 * Preprocesses failures raised while a Revit transaction commits: it rolls the transaction back,
 * with an error dialog, when a failure has had three or more resolution attempts, or silently when
 * the failure is CannotMakeTypeCB; otherwise Revit continues its normal handling.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Architecture;

namespace ZenveFen.Revit.Extentions.Forms
{
    public class CantReplaceWarningSwallower : IFailuresPreprocessor
    {
        public FailureProcessingResult PreprocessFailures
            (FailuresAccessor failuresAccessor)
        {
            List<FailureResolutionType> attemptedResolutionTypes
                = new List<FailureResolutionType>();
            List<FailureMessageAccessor> failures
                = new List<FailureMessageAccessor>();

            IList<FailureMessageAccessor> failureMessages
                = failuresAccessor.GetFailureMessages();
            String transactionName = failuresAccessor.GetTransactionName();
            
            foreach (FailureMessageAccessor fma in failureMessages)
            {
                // Checked before the id test, so a CannotMakeTypeCB message with three or more
                // attempts still shows the dialog; the first matching message in list order
                // decides the result.
                if (failuresAccessor.GetAttemptedResolutionTypes(fma).Count >= 3)
                {
                    TaskDialog.Show("Error", "Cannot resolve failures - transaction will be rolled back.");
                    return FailureProcessingResult.ProceedWithRollBack;
                }
                
                FailureDefinitionId id = fma.GetFailureDefinitionId();
                if (id == BuiltInFailures.FamilyFailures.CannotMakeTypeCB)
                {
                    return FailureProcessingResult.ProceedWithRollBack;
                }

            }
            // Reached only when no message caused a rollback, including when there are no
            // messages.
            return FailureProcessingResult.Continue;
        }//PreProcessFailures
    }//cls
}
