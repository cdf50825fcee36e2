/*
 * Checks CantReplaceWarningSwallower's decision. Processing continues with no failures, or with
 * failures whose resolution was tried only twice. A CannotMakeTypeCB failure anywhere in the list,
 * or a failure tried three times, rolls back.
 */
using System;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.Extentions.Forms;

namespace ZenveFen.Tests.RevitExtentions
{
    public class CantReplaceWarningSwallowerTests
    {
        private static FailureProcessingResult Preprocess(params FailureMessageAccessor[] failures)
        {
            return new CantReplaceWarningSwallower().PreprocessFailures(new FailuresAccessor("Replace", failures));
        }

        [Fact]
        public void PreprocessFailures_RollsBackUnresolvableAndCannotMakeType_ContinuesOtherwise()
        {
            // A fresh Guid gives an id that matches no built-in failure.
            var other = new FailureDefinitionId(Guid.NewGuid());
            var tried = new[] { FailureResolutionType.Default, FailureResolutionType.Default };

            Assert.Equal(FailureProcessingResult.Continue, Preprocess());
            Assert.Equal(FailureProcessingResult.Continue, Preprocess(new FailureMessageAccessor(other, tried)));
            Assert.Equal(FailureProcessingResult.ProceedWithRollBack,
                Preprocess(new FailureMessageAccessor(other), new FailureMessageAccessor(BuiltInFailures.FamilyFailures.CannotMakeTypeCB)));
            // Three Default attempts instead of two turn the same failure into a rollback, so the
            // cut-off lies between two and three.
            Assert.Equal(FailureProcessingResult.ProceedWithRollBack,
                Preprocess(new FailureMessageAccessor(other, new[] { FailureResolutionType.Default, FailureResolutionType.Default, FailureResolutionType.Default })));
        }
    }
}
