namespace ZenveFen.Revit.SortAndCope
{
    /// <summary>
    /// The id of the Sort and Cope component within its package.
    /// </summary>
    public static class CurrentComponentId
    {
        public const string Id = "SortAndCope";
    }
}
