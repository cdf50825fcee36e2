/*
 * Declares a check of a proposed assembly name that returns a ValidationResult.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    public interface IAssemblyNameValidator
    {
        ValidationResult Validate(string name);
    }  
}
