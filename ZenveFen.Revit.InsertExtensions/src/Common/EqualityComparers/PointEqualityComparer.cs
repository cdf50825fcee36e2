namespace ZenveFen.Revit.InsertExtensions.Common.EqualityComparers
{
    /// <summary>
    /// Points are equal when their coordinates agree to 4 decimals, as the geometry library compares them.
    /// </summary>
    public class PointEqualityComparer : ZenveFen.Geometry.Comparers.PointEqualityComparer
    {
    }
}
