namespace ZenveFen.ElementUtils.FamilyUtils
{
    /// <summary>
    /// What happens to an element of the same name when elements are copied from another project.
    /// </summary>
    public enum CopyElementsBetweenProjectOptions
    {
        None,
        RenameExisting,
        DeleteExisting,
        DoNotOverwriteExisting,
    }
}
