/*
 * Outcomes of a validation; two of the invalid cases also say whether the operation cancels or
 * continues.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    public enum ValidationResult
    {
        Valid,
        Invalid,
        InvalidAndCancelOperation,
        InvalidSkipAndContinueOperation,
    }
}
