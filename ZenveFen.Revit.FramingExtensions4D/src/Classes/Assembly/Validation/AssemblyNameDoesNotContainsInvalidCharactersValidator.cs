namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    /// <summary>
    /// An assembly name is invalid when it holds a character that Revit refuses in names.
    /// </summary>
    public class AssemblyNameDoesNotContainsInvalidCharactersValidator : IAssemblyNameValidator
    {
        private const string InvalidCharacters = "\\:{}[]|;<>?`~";

        public ValidationResult Validate(string name)
        {
            return name != null && name.IndexOfAny(InvalidCharacters.ToCharArray()) >= 0 ? ValidationResult.Invalid : ValidationResult.Valid;
        }
    }
}
