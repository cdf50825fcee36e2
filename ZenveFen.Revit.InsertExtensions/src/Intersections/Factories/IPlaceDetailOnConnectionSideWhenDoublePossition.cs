namespace ZenveFen.Revit.InsertExtensions.Intersections.Factories
{
    /// <summary>
    /// For a double-position rule at L-T joins: the rule that places the detail on one side of the join.
    /// No code calls a member of it yet.
    /// </summary>
    public interface IPlaceDetailOnConnectionSideWhenDoublePossition
    {
    }
}
