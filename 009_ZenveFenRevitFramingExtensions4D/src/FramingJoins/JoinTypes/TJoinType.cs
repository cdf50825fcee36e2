namespace ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    public enum TJoinType
    {
    }
}
