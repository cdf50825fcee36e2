using Ac.Products;

namespace ZenveFen.Revit.SortAndCope
{
    /// <summary>
    /// The Sort and Cope component of its package: the tool that the licence is asked for and whose
    /// name titles the dialogs.
    /// </summary>
    public static class CurrentComponent
    {
        public static Component Component = new Component
        {
            Definition = new ProductDefinition { Id = CurrentComponentId.Id, VersionMajor = 1 },
            DisplayName = "Sort and Cope"
        };
    }
}
