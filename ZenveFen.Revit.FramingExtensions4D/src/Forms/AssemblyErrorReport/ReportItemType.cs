namespace ZenveFen.Revit.FramingExtensions4D.Forms.AssemblyErrorReport
{
    /// <summary>
    /// What an entry of the assembly report tells: an assembly made, or what went wrong while
    /// making its views, sheet, tags, details or mass.
    /// </summary>
    public enum ReportItemType
    {
        AssemblyCreated,
        SuccessfulyInserted,
        CalculateAssemblyWeightFailed,
        MassCalculatingError,
        SheetNumberWasNotUnique,
        SomeDetailsNotInserted,
        TagElementsFailed,
        TitleBlockNotFoundInCurentProject,
        ViewTemplateIsInvalidForView,
        ViewTemplateNotFoundInCurrentProject,
    }
}
