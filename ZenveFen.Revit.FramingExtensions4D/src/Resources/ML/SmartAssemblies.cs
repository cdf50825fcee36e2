/*
 * Holds the message keys as string constants. Each constant is set with nameof on itself, so its
 * value is exactly its own name, and renaming a constant changes the key that gets looked up.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Resources.ML
{
    /// <summary>The keys of the smart assemblies messages, for SmartAssembliesML.GetString.</summary>
    public static class SmartAssemblies
    {
        public const string warnSheetNumberWasNotUnique = nameof(warnSheetNumberWasNotUnique);
        public const string warnTagElementsFailed = nameof(warnTagElementsFailed);
        public const string warnTitleBlockNotFoundInCurentProject = nameof(warnTitleBlockNotFoundInCurentProject);
        public const string warnViewTemplateIsInvalidForView = nameof(warnViewTemplateIsInvalidForView);
        public const string warnViewTemplateNotFoundInCurrentProject = nameof(warnViewTemplateNotFoundInCurrentProject);
    }
}
